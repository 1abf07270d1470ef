/*
 * Stand-in for Windows' user32 (the window manager's calls that WordTest's Win32API declares),
 * built as libuser32.so and placed beside the exe. It does the calls for real on X11 with Xlib:
 * the top-level windows are the root window's children (or, under a window manager, the client
 * window inside each frame), a window's text is its title, and a handle is its X window id.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

typedef int (*EnumWindowsProc)(int hWnd, int lParam);

static Display *display;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* A window that vanished between two calls is no error for the caller. */
static int ignore_errors(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

static Display *open_display(void)
{
	if (!display) {
		display = XOpenDisplay(NULL);
		XSetErrorHandler(ignore_errors);
	}
	return display;
}

/* The title: _NET_WM_NAME (UTF-8), else WM_NAME. The caller frees it. */
static char *title_of(Window w)
{
	Atom type;
	int format;
	unsigned long count, after;
	unsigned char *data = NULL;
	char *name = NULL;
	Atom net_wm_name = XInternAtom(display, "_NET_WM_NAME", False);
	Atom utf8 = XInternAtom(display, "UTF8_STRING", False);
	if (XGetWindowProperty(display, w, net_wm_name, 0, 1024, False, utf8, &type, &format,
			       &count, &after, &data) == Success && data && count > 0) {
		name = strdup((char *)data);
	} else if (XFetchName(display, w, &name) && name) {
		char *copy = strdup(name);
		XFree(name);
		name = copy;
	} else {
		name = NULL;
	}
	if (data)
		XFree(data);
	return name;
}

/* Under a window manager the title sits on the client window inside the frame. */
static Window client_of(Window frame)
{
	Window root, parent, *children = NULL, client = frame;
	unsigned int count, i;
	char *name = title_of(frame);
	if (name) {
		free(name);
		return frame;
	}
	if (XQueryTree(display, frame, &root, &parent, &children, &count)) {
		for (i = 0; i < count; i++) {
			if ((name = title_of(children[i]))) {
				free(name);
				client = children[i];
				break;
			}
		}
		if (children)
			XFree(children);
	}
	return client;
}

/* The top-level windows, bottom to top; the caller frees the list. */
static Window *top_level(unsigned int *count)
{
	Window root, parent, *children = NULL;
	unsigned int i;
	*count = 0;
	if (!open_display())
		return NULL;
	if (!XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, count))
		return NULL;
	for (i = 0; i < *count; i++)
		children[i] = client_of(children[i]);
	return children;
}

int EnumWindows(EnumWindowsProc callback, int lParam)
{
	unsigned int count, i;
	Window *windows;
	pthread_mutex_lock(&lock);
	windows = top_level(&count);
	pthread_mutex_unlock(&lock);
	if (!windows)
		return 0;
	for (i = 0; i < count; i++)
		if (!callback((int)windows[i], lParam))
			break;
	XFree(windows);
	return 1;
}

int GetWindowText(int hWnd, char *text, int max)
{
	char *name;
	int length = 0;
	if (max <= 0)
		return 0;
	text[0] = '\0';
	pthread_mutex_lock(&lock);
	if (hWnd && open_display() && (name = title_of((Window)hWnd))) {
		strncpy(text, name, max - 1);
		text[max - 1] = '\0';
		length = strlen(text);
		free(name);
	}
	pthread_mutex_unlock(&lock);
	return length;
}

int FindWindow(const char *className, const char *windowName)
{
	unsigned int count, i;
	int found = 0;
	Window *windows;
	pthread_mutex_lock(&lock);
	windows = top_level(&count);
	for (i = 0; windows && i < count && !found; i++) {
		char *name = title_of(windows[i]);
		int match = !windowName || (name && strcmp(name, windowName) == 0);
		if (match && className) {
			XClassHint hint;
			match = XGetClassHint(display, windows[i], &hint) && strcmp(hint.res_class, className) == 0;
			if (hint.res_name)
				XFree(hint.res_name);
			if (hint.res_class)
				XFree(hint.res_class);
		}
		if (match)
			found = (int)windows[i];
		free(name);
	}
	if (windows)
		XFree(windows);
	pthread_mutex_unlock(&lock);
	return found;
}

int SetForegroundWindow(int hWnd)
{
	pthread_mutex_lock(&lock);
	if (hWnd && open_display()) {
		XRaiseWindow(display, (Window)hWnd);
		XSetInputFocus(display, (Window)hWnd, RevertToParent, CurrentTime);
		XFlush(display);
	}
	pthread_mutex_unlock(&lock);
	return hWnd != 0;
}

/* 0 hides, 2, 6 and 7 iconify, any other command shows; 9 (restore) also raises. */
int ShowWindow(int hWnd, int nCmdShow)
{
	XWindowAttributes attributes;
	int wasVisible = 0;
	pthread_mutex_lock(&lock);
	if (hWnd && open_display()) {
		Window w = (Window)hWnd;
		if (XGetWindowAttributes(display, w, &attributes))
			wasVisible = attributes.map_state == IsViewable;
		if (nCmdShow == 0)
			XUnmapWindow(display, w);
		else if (nCmdShow == 2 || nCmdShow == 6 || nCmdShow == 7)
			XIconifyWindow(display, w, DefaultScreen(display));
		else if (nCmdShow == 9)
			XMapRaised(display, w);
		else
			XMapWindow(display, w);
		XFlush(display);
	}
	pthread_mutex_unlock(&lock);
	return wasVisible;
}

/* GW_OWNER (4) answers the window it is transient for; the other relations answer 0. */
int GetWindow(int hWnd, int uCmd)
{
	Window owner = 0;
	pthread_mutex_lock(&lock);
	if (uCmd == 4 && hWnd && open_display())
		if (!XGetTransientForHint(display, (Window)hWnd, &owner))
			owner = 0;
	pthread_mutex_unlock(&lock);
	return (int)owner;
}

/* X11 has no extended window styles: every index answers 0. */
int GetWindowLong(int hWnd, int nIndex)
{
	(void)hWnd;
	(void)nIndex;
	return 0;
}
