#!/bin/sh
# Stand-in for the program's batchjob.bat, which cmd.exe runs on Windows: the same three steps
# in sh with sqlite3. $1 is the database, $2 the script.
sqlite3 "$1" < "$2"
echo end of sqlite3 $1 $2
cat "$2" >> sqlstmt_history.txt
