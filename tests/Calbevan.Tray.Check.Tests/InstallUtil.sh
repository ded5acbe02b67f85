#!/bin/sh
# Simulated InstallUtil (test helper): the service counts as installed while "service.installed" is in the working folder.
# With "uninstall.fails" there, an uninstall leaves it installed (a service still marked for deletion).
# It answers with the lines of InstallUtil that Calbevan.Tray.Check reads, and notes each call's arguments in InstallUtil.calls.
echo "$*" >> InstallUtil.calls
case "$*" in
  *" /u") [ -e uninstall.fails ] || rm -f service.installed; echo "The uninstall has completed."; exit 0;;
esac
if [ -e service.installed ]; then
  echo "An exception occurred during the Install phase."
  echo "System.ComponentModel.Win32Exception: The specified service already exists"
  echo "The Rollback phase completed successfully."
  exit 1
fi
touch service.installed
echo "The Install phase completed successfully, and the Commit phase is beginning."
echo "The Commit phase completed successfully."
echo "The transacted install has completed."
