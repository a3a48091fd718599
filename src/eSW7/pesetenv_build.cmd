@echo off
set "ARCH=x86"
if /i "%PROCESSOR_ARCHITECTURE%"=="AMD64" set "ARCH=amd64"
if /i "%PROCESSOR_ARCHITEW6432%"=="AMD64" set "ARCH=amd64"
set "PATH=c:\wim\%ARCH%;%PATH%"
c:\wim\buildMainRule.bat
