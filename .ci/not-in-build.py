#!/usr/bin/env python3
"""Keeps the list of files left out of the program's build (program/not-in-build.props).

  python3 .ci/not-in-build.py                    # add to the list every file that still fails to compile
  python3 .ci/not-in-build.py FDVLib SeldaNex    # first clear the list's entries under these folders, then the same

It builds program/TordaBex.csproj over and over, each time leaving out the files that the errors
name, until it builds. Entries with a reason (a comment on the line before) are never cleared,
unless the reason only says what the file waits on ("Waits on ...").
"""
import os, re, subprocess, sys

top = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PATH = os.path.join(top, "program", "not-in-build.props")
HEAD = "<Project>\n  <!-- Files left out of the program's build; see the README. -->\n  <ItemGroup>\n"
ENTRY = re.compile(r'\s*<Compile Remove="\$\(MSBuildThisFileDirectory\)\.\./([^"]+)" />')

def rest():
    """What the file holds after its list (other items, such as resource names), kept as it is."""
    text = open(PATH, encoding="utf-8").read() if os.path.exists(PATH) else ""
    return text.split("  </ItemGroup>\n", 1)[1][:-len("</Project>\n")] if "  </ItemGroup>\n" in text else ""

def read():
    """[(reason or None, path from the top)] of the list."""
    out, reason = [], None
    if os.path.exists(PATH):
        for line in open(PATH, encoding="utf-8").read().split("  </ItemGroup>\n", 1)[0].splitlines():
            m = ENTRY.match(line)
            if m:
                out.append((reason, m.group(1))); reason = None
            elif reason and not reason.endswith("-->"):
                reason += " " + line.strip()
            elif line.strip().startswith("<!--") and "see the README" not in line:
                reason = line.strip()
    return out

def write(entries):
    more = rest()
    with open(PATH, "w", encoding="utf-8", newline="\n") as f:
        f.write(HEAD)
        for reason, rel in sorted(entries, key=lambda e: e[1].lower()):
            if reason: f.write("    " + reason + "\n")
            f.write(f'    <Compile Remove="$(MSBuildThisFileDirectory)../{rel}" />\n')
        f.write("  </ItemGroup>\n" + more + "</Project>\n")

if sys.argv[1:]:
    write([e for e in read() if not any(e[1].startswith(p.rstrip("/") + "/") for p in sys.argv[1:])
           or e[0] and not re.match(r"<!--\s*Waits? on", e[0])])
for round_ in range(60):
    out = subprocess.run(["dotnet", "build", os.path.join(top, "program", "TordaBex.csproj"), "-nologo", "-v", "q",
                          "-clp:NoSummary"], stdout=subprocess.PIPE, stderr=subprocess.STDOUT).stdout.decode("utf-8", "replace")
    bad = set()
    for line in out.splitlines():
        m = re.match(r"\s*(/[^(]+\.cs)\(\d+,\d+\): error ", line)
        if m:
            rel = os.path.relpath(os.path.realpath(m.group(1)), top)
            if not rel.startswith(("..", "stubs/", "tests/", "program/")):
                bad.add(rel)
    if not bad:
        print("builds" if " error " not in out else out[-3000:]); break
    print(f"round {round_}: leaving out {len(bad)} files", flush=True)
    write(read() + [(None, n) for n in bad])
