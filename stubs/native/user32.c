/* Stands in for user32.dll and kernel32.dll: RegisterWindowMessage, the global atom table and SendMessage.
   Names live one per line in a file under /tmp per user, so every process gets the same number for a name. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <stdlib.h>
#include <unistd.h>
#include <sys/file.h>

#define FIRST 0xC000
#define LAST 0xFFFF

/* Finds name (UTF-16, held as hex) in the table; adds it when asked; removes the entry of number del. */
static unsigned table(const char *kind, const uint16_t *name, int add, unsigned del)
{
	char path[64], key[1024] = "", *lines[LAST - FIRST + 1], buf[1024];
	unsigned n = 0, i, found = 0;
	for (i = 0; name && name[i] && i < 250; i++) sprintf(key + 4 * i, "%04x", name[i]);
	snprintf(path, sizeof path, "/tmp/melvefenwin-%u-%s", (unsigned)getuid(), kind);
	FILE *f = fopen(path, "a+");
	if (!f) return 0;
	flock(fileno(f), LOCK_EX);
	rewind(f);
	while (n <= LAST - FIRST && fgets(buf, sizeof buf, f)) {
		buf[strcspn(buf, "\n")] = 0;
		lines[n] = strdup(buf);
		if (!found && name && *key && strcmp(buf, key) == 0) found = FIRST + n;
		n++;
	}
	int write = 0;
	if (!found && add && *key) {
		for (i = 0; i < n && lines[i][0]; i++);
		if (i <= LAST - FIRST) { if (i == n) n++; else free(lines[i]); lines[i] = strdup(key); found = FIRST + i; write = 1; }
	}
	if (del >= FIRST && del < FIRST + n && lines[del - FIRST][0]) { lines[del - FIRST][0] = 0; found = del; write = 1; }
	if (write && fseek(f, 0, SEEK_SET) == 0 && ftruncate(fileno(f), 0) == 0) {
		for (i = 0; i < n; i++) fprintf(f, "%s\n", lines[i]);
		fflush(f);
	}
	for (i = 0; i < n; i++) free(lines[i]);
	flock(fileno(f), LOCK_UN);
	fclose(f);
	return found;
}

unsigned RegisterWindowMessageW(const uint16_t *name) { return table("messages", name, 1, 0); }
uint16_t GlobalAddAtomW(const uint16_t *name) { return table("atoms", name, 1, 0); }
uint16_t GlobalFindAtomW(const uint16_t *name) { return table("atoms", name, 0, 0); }
/* Returns 0 on success and the atom itself when it is not in the table, as on Windows. */
uint16_t GlobalDeleteAtom(uint16_t atom) { return table("atoms", 0, 0, atom) ? 0 : atom; }
/* No window messaging between processes here: nothing receives the message. */
intptr_t SendMessageW(void *hwnd, unsigned msg, intptr_t wparam, intptr_t lparam) { return 0; }
