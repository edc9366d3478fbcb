# make test builds the program, its tests and the stand-in of the key, then runs the tests;
# make run builds and starts the program on the user's display with the stand-in key plugged in.
export NT88_IDENTIFY ?= 1234567890ABCDEF
export NT88_HARDWARE_ID ?= NT88-STAND-IN-0001
export NT88_PASSWORD ?= 12345678
export LD_LIBRARY_PATH := $(CURDIR)/stubs/NT88:$(LD_LIBRARY_PATH)

.PHONY: build test run

build:
	$(MAKE) -C stubs/NT88
	dotnet build tests/NT88Test.Tests

test: build
	xvfb-run -a dotnet test tests/NT88Test.Tests --no-build

run: build
	mono src/bin/Debug/net48/NT88Test.exe
