#!/usr/bin/env python3
"""Keeps the per-part lists of files left out of the program's build (NNN_Part/not-in-build.props).

  python3 .ci/not-in-build.py            # add to the lists every file that still fails to compile
  python3 .ci/not-in-build.py 011 035    # first clear the lists of these parts, then the same

It builds program/TordaBex.csproj over and over, each time leaving out the files that the errors
name, until it builds. Entries with a reason (a comment on the line before) are never cleared,
unless the reason only says what the file waits on ("Waits on ...").
"""
import glob, os, re, subprocess, sys

top = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
HEAD = "<Project>\n  <!-- Files of this part left out of the program's build; see the README. -->\n  <ItemGroup>\n"
ENTRY = re.compile(r'\s*<Compile Remove="\$\(MSBuildThisFileDirectory\)([^"]+)" />')

def rest(part):
    """What the part's file holds after its list (other items, such as resource names), kept as it is."""
    path = os.path.join(top, part, "not-in-build.props")
    text = open(path, encoding="utf-8").read() if os.path.exists(path) else ""
    return text.split("  </ItemGroup>\n", 1)[1][:-len("</Project>\n")] if "  </ItemGroup>\n" in text else ""

def read(part):
    """[(reason or None, relative path)] of a part's list."""
    path = os.path.join(top, part, "not-in-build.props")
    out, reason = [], None
    if os.path.exists(path):
        for line in open(path, encoding="utf-8").read().split("  </ItemGroup>\n", 1)[0].splitlines():
            m = ENTRY.match(line)
            if m:
                out.append((reason, m.group(1))); reason = None
            elif reason and not reason.endswith("-->"):
                reason += " " + line.strip()
            elif line.strip().startswith("<!--") and "see the README" not in line:
                reason = line.strip()
    return out

def write(part, entries):
    path, more = os.path.join(top, part, "not-in-build.props"), rest(part)
    if not entries and not more:
        if os.path.exists(path): os.remove(path)
        return
    with open(path, "w", encoding="utf-8", newline="\n") as f:
        f.write(HEAD)
        for reason, rel in sorted(entries, key=lambda e: e[1].lower()):
            if reason: f.write("    " + reason + "\n")
            f.write(f'    <Compile Remove="$(MSBuildThisFileDirectory){rel}" />\n')
        f.write("  </ItemGroup>\n" + more + "</Project>\n")

parts = sorted(os.path.basename(p) for p in glob.glob(os.path.join(top, "0[0-9][0-9]_*")))
for prefix in sys.argv[1:]:
    for part in parts:
        if part.startswith(prefix):
            write(part, [e for e in read(part) if e[0] and not re.match(r"<!--\s*Waits? on", e[0])])
for round_ in range(60):
    out = subprocess.run(["dotnet", "build", os.path.join(top, "program", "TordaBex.csproj"), "-nologo", "-v", "q",
                          "-clp:NoSummary"], stdout=subprocess.PIPE, stderr=subprocess.STDOUT).stdout.decode("utf-8", "replace")
    bad = set()
    for line in out.splitlines():
        m = re.match(r"\s*(/[^(]+\.cs)\(\d+,\d+\): error ", line)
        if m and os.path.realpath(m.group(1)).startswith(top + "/0"):
            bad.add(os.path.relpath(os.path.realpath(m.group(1)), top))
    if not bad:
        print("builds" if " error " not in out else out[-3000:]); break
    print(f"round {round_}: leaving out {len(bad)} files", flush=True)
    for part in parts:
        new = [f.split("/", 1)[1] for f in bad if f.startswith(part + "/")]
        if new:
            write(part, read(part) + [(None, n) for n in new])
