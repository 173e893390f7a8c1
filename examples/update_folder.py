#!/usr/bin/env python3
"""Lays out an update folder for the client's version check (VersionDirector), to be served with
`python3 -m http.server --bind 127.0.0.1 --directory FOLDER`.

Usage: update_folder.py FOLDER AB_VERSION [BUNDLE_FOLDER ...]

Writes FOLDER/RootVersions.json (the latest app version, that of the shipped client, and
AB_VERSION as the latest bundle version) and FOLDER/Windows/AB_VERSION/Manifest.json ("Windows"
is the platform id the client runs as on a desktop). Each BUNDLE_FOLDER (a copy of a bundle of
006_Brivabex/Assets/StreamingAssets/ab, changed) is packed as a bundle file, a zip archive of
the folder, into FOLDER/Windows/AB_VERSION/<bundle name>, and listed in the manifest with that
version and its MD5; the bundles listed in the manifest of the last version below are kept.
The shipped client is at bundle version 1 (StreamingAssets/ab/Manifest.json) with no bundle
files listed.
"""
import hashlib
import json
import os
import sys
import zipfile

APP_VERSION = "1.0.0"  # Application.version of the shipped client


def main(folder, version, bundles):
    version = int(version)
    elements = {}
    for v in range(version - 1, 0, -1):
        previous = os.path.join(folder, "Windows", str(v), "Manifest.json")
        if os.path.exists(previous):
            with open(previous) as f:
                elements = {e["Name"]: e for e in json.load(f)["Elements"]}
            break
    out = os.path.join(folder, "Windows", str(version))
    os.makedirs(out, exist_ok=True)
    for bundle in bundles:
        name = os.path.basename(os.path.normpath(bundle))
        path = os.path.join(out, name)
        with zipfile.ZipFile(path, "w", zipfile.ZIP_DEFLATED) as z:
            for root, _, files in os.walk(bundle):
                for file in sorted(files):
                    z.write(os.path.join(root, file), os.path.relpath(os.path.join(root, file), bundle))
        with open(path, "rb") as f:
            elements[name] = {"Name": name, "Version": version, "MD5": hashlib.md5(f.read()).hexdigest()}
    with open(os.path.join(out, "Manifest.json"), "w") as f:
        json.dump({"Version": version, "Elements": list(elements.values())}, f, indent=4)
    versions = {"IosReviewAppVersion": ""}
    for platform in ("Android", "Ios", "Windows"):
        versions[platform + "AppVersion"] = APP_VERSION
        versions[platform + "AbVersion"] = version if platform == "Windows" else 0
        versions[platform + "AppSources"] = []
    with open(os.path.join(folder, "RootVersions.json"), "w") as f:
        json.dump(versions, f, indent=4)


if __name__ == "__main__":
    if len(sys.argv) < 3:
        sys.exit(__doc__)
    main(sys.argv[1], sys.argv[2], sys.argv[3:])
