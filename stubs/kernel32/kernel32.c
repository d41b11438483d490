/* Stand-in for Windows' kernel32 console API (AttachConsole, AllocConsole), which Mono lacks.
   Under Mono the program already writes to the terminal it was started from, so both report success. */
int AttachConsole(int pid) { return 1; }
int AllocConsole(void) { return 1; }
