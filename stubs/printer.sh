#!/usr/bin/env bash
# Stand-in for a printer, which these machines lack: installs Debian's CUPS with the cups-pdf
# driver, starts the scheduler and makes a PDF printer the default, so File > Print writes a PDF.
# The PDF lands in $HOME/PDF of the user who prints (/root/PDF for root), as cups-pdf's "Out" says.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get install -y cups printer-driver-cups-pdf
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 20); do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
lpstat -d
