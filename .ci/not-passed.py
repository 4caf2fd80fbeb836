#!/usr/bin/env python3
# Prints the filter of the test methods that did not pass in the trx files under the folder given:
# those that failed, and those of the assembly's list that have no result (the host crashed first).
import glob, subprocess, sys, xml.etree.ElementTree as ET

ns = {"t": "http://microsoft.com/schemas/VisualStudio/TeamTest/2010"}
methods, passed, failed = set(), set(), set()
for trx in glob.glob(sys.argv[1] + "/**/*.trx", recursive=True):
    root = ET.parse(trx).getroot()
    names = {u.get("id"): u.find("t:TestMethod", ns).get("className") + "." + u.find("t:TestMethod", ns).get("name")
             for u in root.iter("{%s}UnitTest" % ns["t"])}
    for r in root.iter("{%s}UnitTestResult" % ns["t"]):
        (passed if r.get("outcome") in ("Passed", "NotExecuted") else failed).add(names[r.get("testId")])
listed = subprocess.run(["dotnet", "test", "tests/TordaBex.Tests/TordaBex.Tests.csproj", "--no-build", "-nologo", "--list-tests"],
                        capture_output=True, text=True).stdout.splitlines()
start = next((i for i, l in enumerate(listed) if "The following Tests are available" in l), len(listed))
for line in listed[start + 1:]:
    name = line.strip().split("(")[0]
    if name:
        methods.add(name)
rerun = failed | (methods - passed)
print("|".join("FullyQualifiedName=" + m for m in sorted(rerun)))
