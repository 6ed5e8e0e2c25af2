/*
 * Stand-in for Windows' HTML Help (hhctrl.ocx), which Linux lacks. Built into a native library
 * named hhctrl.ocx beside the exe that loads it; HtmlHelp prints the help file and topic that it
 * was asked to show, shows nothing, and returns success.
 */
#include <stdio.h>

int HtmlHelp(void *window, const char *file, int command, const char *data)
{
	printf("HtmlHelp: %s %s\n", file, data);
	fflush(stdout);
	return 1;
}
