/* Stand-in for Windows kernel32.dll: only the INI profile functions that
   src/Configuration.cs imports. Files are read/written as plain text (UTF-8).
   Build: gcc -shared -fPIC -o libkernel32.so kernel32.c */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>

typedef struct { char **l; int n; const char *eol; } Ini;

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t' || *s == '\r' || *s == '\n') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

static char *fixpath(const char *f)
{
    char *p = strdup(f), *c;
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static void ini_load(Ini *ini, const char *file)
{
    char *path = fixpath(file), *buf = NULL, *p, *nl;
    FILE *fp = fopen(path, "rb");
    long sz = 0;
    ini->l = NULL; ini->n = 0; ini->eol = "\n";
    free(path);
    if (!fp) return;
    fseek(fp, 0, SEEK_END); sz = ftell(fp); fseek(fp, 0, SEEK_SET);
    buf = malloc(sz + 1);
    sz = fread(buf, 1, sz, fp);
    buf[sz] = 0;
    fclose(fp);
    if (strstr(buf, "\r\n")) ini->eol = "\r\n";
    for (p = buf; *p; p = nl + 1) {
        nl = strchr(p, '\n');
        if (nl) *nl = 0;
        if (*p && p[strlen(p) - 1] == '\r') p[strlen(p) - 1] = 0;
        ini->l = realloc(ini->l, (ini->n + 1) * sizeof(char *));
        ini->l[ini->n++] = strdup(p);
        if (!nl) break;
    }
    free(buf);
}

static int ini_save(Ini *ini, const char *file)
{
    char *path = fixpath(file);
    FILE *fp = fopen(path, "wb");
    int i;
    free(path);
    if (!fp) return 0;
    for (i = 0; i < ini->n; i++) fprintf(fp, "%s%s", ini->l[i], ini->eol);
    fclose(fp);
    return 1;
}

static void ini_free(Ini *ini)
{
    int i;
    for (i = 0; i < ini->n; i++) free(ini->l[i]);
    free(ini->l);
}

static void ini_insert(Ini *ini, int at, char *line)
{
    ini->l = realloc(ini->l, (ini->n + 1) * sizeof(char *));
    memmove(ini->l + at + 1, ini->l + at, (ini->n - at) * sizeof(char *));
    ini->l[at] = line;
    ini->n++;
}

static void ini_remove(Ini *ini, int at)
{
    free(ini->l[at]);
    memmove(ini->l + at, ini->l + at + 1, (ini->n - at - 1) * sizeof(char *));
    ini->n--;
}

/* Is line a section header? If so return its trimmed name in buf. */
static int is_section(const char *line, char *buf, size_t size)
{
    char *t, *s = strdup(line), *e;
    int ok = 0;
    t = trim(s);
    if (*t == '[' && (e = strchr(t, ']'))) {
        *e = 0;
        snprintf(buf, size, "%s", trim(t + 1));
        ok = 1;
    }
    free(s);
    return ok;
}

/* Index of the line after "[sec]", or -1. *end = index of the next section header (or n). */
static int find_section(Ini *ini, const char *sec, int *end)
{
    char name[1024];
    int i, start = -1;
    for (i = 0; i < ini->n; i++) {
        if (!is_section(ini->l[i], name, sizeof name)) continue;
        if (start >= 0) break;
        if (strcasecmp(name, sec) == 0) start = i + 1;
    }
    *end = i;
    return start;
}

/* Split a key line into trimmed key and value (value NULL if no '='), both inside *mem
   (caller frees). Returns 0 for blank and comment lines. */
static int split_key(const char *line, char **mem, char **key, char **val)
{
    char *s = strdup(line), *t = trim(s), *eq;
    if (*t == 0 || *t == ';') { free(s); return 0; }
    eq = strchr(t, '=');
    *val = NULL;
    if (eq) { *eq = 0; *val = trim(eq + 1); }
    *key = trim(t);
    *mem = s;
    return 1;
}

static int find_key(Ini *ini, int start, int end, const char *key, char **val, char **mem)
{
    int i;
    char *k, *v;
    for (i = start; i < end; i++) {
        if (!split_key(ini->l[i], mem, &k, &v)) continue;
        if (strcasecmp(k, key) == 0) { *val = v ? v : ""; return i; }
        free(*mem);
    }
    return -1;
}

/* Returns malloc'ed value, or NULL if section/key missing. */
static char *get_value(const char *sec, const char *key, const char *file)
{
    Ini ini;
    int end, start, i;
    char *val, *mem, *res = NULL, *s = strdup(sec), *k = strdup(key);
    ini_load(&ini, file);
    start = find_section(&ini, trim(s), &end);
    if (start >= 0 && (i = find_key(&ini, start, end, trim(k), &val, &mem)) >= 0) {
        res = strdup(val);
        free(mem);
    }
    ini_free(&ini);
    free(s); free(k);
    return res;
}

static int write_value(const char *sec, const char *key, const char *value, const char *file)
{
    Ini ini;
    int end, start, i, ok;
    char *val, *mem, *line, *s = strdup(sec), *k = strdup(key);
    sec = trim(s); key = trim(k);
    ini_load(&ini, file);
    start = find_section(&ini, sec, &end);
    if (start < 0) {
        if (!value) { ini_free(&ini); free(s); free(k); return 1; }
        line = malloc(strlen(sec) + 3);
        sprintf(line, "[%s]", sec);
        ini_insert(&ini, ini.n, line);
        start = end = ini.n;
    }
    i = find_key(&ini, start, end, key, &val, &mem);
    if (i >= 0) free(mem);
    if (!value) {
        if (i >= 0) ini_remove(&ini, i);
    } else {
        line = malloc(strlen(key) + strlen(value) + 2);
        sprintf(line, "%s=%s", key, value);
        if (i >= 0) { free(ini.l[i]); ini.l[i] = line; }
        else {
            while (end > start && *trim(ini.l[end - 1]) == 0) end--;  /* before trailing blank lines */
            ini_insert(&ini, end, line);
        }
    }
    ok = ini_save(&ini, file);
    ini_free(&ini);
    free(s); free(k);
    return ok;
}

/* ---- UTF-16 (Mono CharSet.Unicode) <-> UTF-8 ---- */
static char *from16(const uint16_t *w)
{
    char *out, *o;
    size_t n = 0;
    if (!w) return NULL;
    while (w[n]) n++;
    o = out = malloc(n * 3 + 1);
    for (; *w; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[1] - 0xDC00);
            w++;
        }
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) { *o++ = 0xC0 | c >> 6; *o++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        else { *o++ = 0xF0 | c >> 18; *o++ = 0x80 | (c >> 12 & 0x3F); *o++ = 0x80 | (c >> 6 & 0x3F); *o++ = 0x80 | (c & 0x3F); }
    }
    *o = 0;
    return out;
}

/* Convert UTF-8 s into UTF-16 at out (room for max units, no terminator); returns units written. */
static int to16(const char *s, uint16_t *out, int max)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    while (*p && n < max) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = (c & 7) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        else if (c >= 0xE0) { c = (c & 15) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        else if (c >= 0xC0) { c = (c & 31) << 6; c |= *p++ & 0x3F; }
        if (c >= 0x10000) {
            if (n + 2 > max) break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            out[n++] = 0xDC00 + (c & 0x3FF);
        } else out[n++] = c;
    }
    return n;
}

/* ---- exported functions ---- */
int GetPrivateProfileIntA(const char *app, const char *key, int def, const char *file)
{
    char *v = get_value(app, key, file);
    int r;
    if (!v) return def;
    r = (int)strtol(v, NULL, 10);
    free(v);
    return r;
}

int GetPrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *def,
                             uint16_t *ret, int size, const uint16_t *file)
{
    char *a = from16(app), *k = from16(key), *f = from16(file), *d = from16(def), *v;
    int n = 0;
    v = get_value(a, k, f);
    if (size > 0) {
        n = to16(v ? v : (d ? trim(d) : ""), ret, size - 1);
        ret[n] = 0;
    }
    free(a); free(k); free(f); free(d); free(v);
    return n;
}

int WritePrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *str, const uint16_t *file)
{
    char *a = from16(app), *k = from16(key), *s = from16(str), *f = from16(file);
    int r = write_value(a, k, s ? trim(s) : NULL, f);
    free(a); free(k); free(s); free(f);
    return r;
}

int GetPrivateProfileSectionW(const uint16_t *app, uint16_t *ret, int size, const uint16_t *file)
{
    char *a = from16(app), *f = from16(file), *k, *v, *mem, *line;
    Ini ini;
    int end, start, i, n = 0, len;
    if (size < 2) return 0;
    ini_load(&ini, f);
    start = find_section(&ini, trim(a), &end);
    for (i = start; start >= 0 && i < end; i++) {
        if (!split_key(ini.l[i], &mem, &k, &v)) continue;
        line = malloc(strlen(k) + (v ? strlen(v) : 0) + 2);
        sprintf(line, v ? "%s=%s" : "%s", k, v);
        len = to16(line, ret + n, size - 2 - n);
        free(line); free(mem);
        n += len;
        if (n >= size - 2) { n = size - 2; ret[n] = ret[n + 1] = 0; break; }  /* truncated */
        ret[n++] = 0;
    }
    ret[n] = 0;
    if (n == 0) ret[1] = 0;
    ini_free(&ini);
    free(a); free(f);
    return n;
}

int WritePrivateProfileSectionA(const char *app, const char *list, const char *file)
{
    Ini ini;
    int end, start, ok;
    char *line, *s = strdup(app), *sec = trim(s);
    const char *p;
    ini_load(&ini, file);
    start = find_section(&ini, sec, &end);
    if (start < 0) {
        line = malloc(strlen(sec) + 3);
        sprintf(line, "[%s]", sec);
        ini_insert(&ini, ini.n, line);
        start = end = ini.n;
    }
    while (end > start) ini_remove(&ini, --end);
    for (p = list; p && *p; p += strlen(p) + 1) ini_insert(&ini, end++, strdup(p));
    ok = ini_save(&ini, file);
    ini_free(&ini);
    free(s);
    return ok;
}
