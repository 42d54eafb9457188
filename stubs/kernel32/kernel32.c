/*
 * Stand-in for the Windows kernel32 profile functions GetPrivateProfileString and
 * WritePrivateProfileString, which Mono lacks. The program reads and writes its INI files through
 * them (BrareLia Base/Utilities.cs, LogWrapper.cs; ZalmeVex CSTINI.cs, Culture/LanguageBase.cs).
 * Built as libkernel32.so; Mono finds it beside the calling assembly for [DllImport("kernel32")].
 * Strings arrive as UTF-8. Backslashes in the path are taken as '/'. Sections and keys match
 * without regard to case; the first matching section is used. Lines are written with CRLF.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct {
    const char *sec;      /* start of the section's header line */
    const char *sec_next; /* start of the next section's header line (or the end) */
    const char *sec_end;  /* just after the section's last non-blank line */
    const char *key;      /* start of the key's line */
    const char *key_next; /* start of the line after it */
    const char *val;
    size_t vlen;
} hit;

static char *unix_path(const char *p)
{
    char *s = strdup(p), *c;
    for (c = s; *c; c++)
        if (*c == '\\') *c = '/';
    return s;
}

static char *load(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    char *buf;
    long n;
    *len = 0;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(n + 1);
    *len = fread(buf, 1, n, f);
    fclose(f);
    return buf;
}

static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s)) (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1])) (*e)--;
}

static int same(const char *s, const char *e, const char *name)
{
    return name && strlen(name) == (size_t)(e - s) && strncasecmp(s, name, e - s) == 0;
}

static void find(const char *buf, size_t len, const char *section, const char *key, hit *r)
{
    const char *end = buf + len, *p, *next;
    int insec = 0;
    memset(r, 0, sizeof *r);
    if (len >= 3 && memcmp(buf, "\xEF\xBB\xBF", 3) == 0) buf += 3;
    for (p = buf; p < end; p = next) {
        const char *eol = memchr(p, '\n', end - p), *s = p, *e, *eq;
        next = eol ? eol + 1 : end;
        e = eol ? eol : end;
        trim(&s, &e);
        if (s < e && *s == '[') {
            const char *c = memchr(s, ']', e - s), *ns = s + 1, *ne = c ? c : e;
            trim(&ns, &ne);
            if (r->sec && !r->sec_next) r->sec_next = p;
            insec = !r->sec && same(ns, ne, section);
            if (insec) { r->sec = p; r->sec_end = next; }
            continue;
        }
        if (!insec || s == e) continue;
        r->sec_end = next;
        eq = memchr(s, '=', e - s);
        if (!eq || r->key) continue;
        {
            const char *ke = eq, *vs = eq + 1, *ve = e;
            trim(&s, &ke);
            if (!same(s, ke, key)) continue;
            trim(&vs, &ve);
            r->key = p;
            r->key_next = next;
            r->val = vs;
            r->vlen = ve - vs;
        }
    }
    if (r->sec && !r->sec_next) r->sec_next = end;
}

static size_t copy_out(char *out, int size, const char *s, size_t n)
{
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(out, s, n);
    out[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    size_t len, n;
    char *path, *buf;
    hit r;
    if (!ret || size <= 0) return 0;
    path = unix_path(file ? file : "");
    buf = load(path, &len);
    free(path);
    if (buf) find(buf, len, section, key, &r);
    if (buf && r.key) {
        const char *v = r.val;
        n = r.vlen;
        if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v++; n -= 2; }
        n = copy_out(ret, size, v, n);
    } else {
        const char *d = def ? def : "";
        size_t dn = strlen(d);
        while (dn > 0 && d[dn - 1] == ' ') dn--;
        n = copy_out(ret, size, d, dn);
    }
    free(buf);
    return (int)n;
}

/* Writes buf with [a, b) replaced by ins. */
static int save(const char *path, const char *buf, size_t len, const char *a, const char *b, const char *ins)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    fwrite(buf, 1, a - buf, f);
    if (a > buf && a[-1] != '\n' && *ins) fputs("\r\n", f);
    fputs(ins, f);
    fwrite(b, 1, buf + len - b, f);
    return fclose(f) == 0;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    size_t len;
    char *path, *buf, *line;
    const char *a, *b;
    long ok = 1;
    hit r;
    if (!section || !file) return 0;
    path = unix_path(file);
    buf = load(path, &len);
    if (!buf) buf = calloc(1, 1);
    find(buf, len, section, key, &r);
    line = malloc(strlen(section) + (key ? strlen(key) : 0) + (val ? strlen(val) : 0) + 16);
    line[0] = '\0';
    if (!key) {                             /* delete the section */
        a = r.sec; b = r.sec_next;
    } else if (!val) {                      /* delete the key */
        a = r.key; b = r.key_next;
    } else {
        sprintf(line, "%s=%s\r\n", key, val);
        if (r.key) { a = r.key; b = r.key_next; }
        else if (r.sec) { a = b = r.sec_end; }
        else {
            sprintf(line, "[%s]\r\n%s=%s\r\n", section, key, val);
            a = b = buf + len;
        }
    }
    if (a) ok = save(path, buf, len, a, b, line);
    free(line);
    free(buf);
    free(path);
    return ok;
}
