/*
 * Stand-in for a printer model's own status library, "dlls\<vendorDLL>" beside the program (see
 * README, "Stand-ins"), which 008 loads through kernel32's LoadLibrary (Common/LoadDynamicDLL.cs,
 * PrinterUtil.GetDeviceUniqueID) and 006 likewise: only the Pi* members that they call, in the
 * forms of LoadDynamicDLL's delegates (strings as UTF-8, 1 on success). It keeps the target
 * printer, community and language, and answers from "ModelStatus.txt" beside this library, one
 * tab-separated line a record: <printer queue> <kind> <values> (see that file). A printer with a
 * community record answers only to that community, as a network printer does.
 */
#define _GNU_SOURCE
#include "../ZALLETRA/beside.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FIELDS 8
#define LINE_SIZE 4096
#define TEXT_SIZE 1024 /* characters of the callers' smallest text buffer (LoadDynamicDLL.BUFFER_SIZE) */

static char target[LINE_SIZE], community[LINE_SIZE], language[LINE_SIZE] = "en-US";

/* The next record of the target printer, of this kind (NULL: any): its number of fields, 0 at the end. */
static int next_record(FILE *file, const char *kind, char *line, char **field)
{
    while (fgets(line, LINE_SIZE, file)) {
        char *rest = line;
        int n = 0;
        line[strcspn(line, "\r\n")] = 0;
        while (n < FIELDS && rest)
            field[n++] = strsep(&rest, "\t");
        for (int i = n; i < FIELDS; i++)
            field[i] = "";
        if (n >= 2 && !strcmp(field[0], target) && (!kind || !strcmp(field[1], kind)))
            return n;
    }
    return 0;
}

/* The target printer's first record of this kind whose first value is key (NULL: any); 0 if none,
   or if the printer does not answer to the community that was set. */
static int find(const char *kind, const char *key, char *line, char **field)
{
    FILE *file = open_beside("ModelStatus.txt");
    int n = 0, answers = 1;
    if (!file)
        return 0;
    while (next_record(file, "community", line, field))
        answers = !strcmp(field[2], community);
    rewind(file);
    while (answers && (n = next_record(file, kind, line, field)) && key && strcmp(field[2], key))
        ;
    fclose(file);
    return answers ? n : 0;
}

static int keep(char *kept, const char *value)
{
    if (!value || !*value)
        return 0;
    snprintf(kept, LINE_SIZE, "%s", value);
    return 1;
}

int PiSetTargetPrinter(const char *printerName)
{
    char line[LINE_SIZE], *field[FIELDS];
    FILE *file;
    int known;
    community[0] = 0;
    if (!keep(target, printerName) || !(file = open_beside("ModelStatus.txt")))
        return 0;
    known = next_record(file, NULL, line, field) > 0;
    fclose(file);
    return known;
}

int PiSetCommunityName(const char *communityName)
{
    return keep(community, communityName);
}

int PiSetLanguage(const char *languageName)
{
    return keep(language, languageName);
}

static void write_text(FILE *out, const char *element, const char *text)
{
    fprintf(out, "<%s>", element);
    for (; *text; text++) {
        const char *entity = *text == '&' ? "&amp;" : *text == '<' ? "&lt;" : *text == '>' ? "&gt;" : NULL;
        entity ? fputs(entity, out) : fputc(*text, out);
    }
    fprintf(out, "</%s>\n", element);
}

/* The status document (PrinterStatusProperties): one list a kind of record, one item a record. */
static const struct {
    const char *kind, *list, *item, *fields[5];
} lists[] = {
    { "status", "status_list", "device_status", { "status_string" } },
    { "supply", "supply_list", "supply", { "type", "color", "remaining", "supply_status" } },
    { "tray", "input_info_list", "input_info", { "paper_source_name", "current_level", "max_capacity", "paper_size_string" } },
    { "alert", "alert_list", "alert", { "alert_group", "alert_code", "severity_level", "alert_code_string", "alert_string" } },
};

static int write_status(const char *filePath)
{
    char path[LINE_SIZE], line[LINE_SIZE], *field[FIELDS];
    FILE *file, *out;
    if (!find(NULL, NULL, line, field) || !keep(path, filePath) || !(file = open_beside("ModelStatus.txt")))
        return 0;
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    if (!(out = fopen(path, "w"))) {
        fclose(file);
        return 0;
    }
    fputs("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n<body>\n", out);
    write_text(out, "printer_name", target);
    write_text(out, "language", language);
    for (size_t l = 0; l < sizeof lists / sizeof lists[0]; l++) {
        fprintf(out, "<%s>\n", lists[l].list);
        rewind(file);
        while (next_record(file, lists[l].kind, line, field)) {
            fprintf(out, "<%s>\n", lists[l].item);
            for (int f = 0; f < 5 && lists[l].fields[f]; f++)
                write_text(out, lists[l].fields[f], field[2 + f]);
            fprintf(out, "</%s>\n", lists[l].item);
        }
        fprintf(out, "</%s>\n", lists[l].list);
    }
    fclose(file);
    fputs("<printer_info>\n", out);
    write_text(out, "service_tag", find("serviceTag", NULL, line, field) ? field[2] : "");
    fputs("</printer_info>\n</body>\n</root>\n", out);
    return fclose(out) == 0;
}

int PiGetPrinterStatus(const char *filePath)
{
    return write_status(filePath);
}

int PiGetPrinterInfo(const char *filePath)
{
    return write_status(filePath);
}

/* The first value of the record of this kind (and key) into text; size gets its length. */
static int give_text(const char *kind, const char *key, int value, char *text, int *size)
{
    char line[LINE_SIZE], *field[FIELDS];
    if (!find(kind, key, line, field))
        return 0;
    snprintf(text, TEXT_SIZE, "%s", field[value]);
    *size = (int)strlen(text);
    return 1;
}

int PiGetDeviceUniqueID(char *deviceUniqueID, int *size)
{
    return give_text("deviceId", NULL, 2, deviceUniqueID, size);
}

int PiGetModelName(char *modelName, int *size)
{
    return give_text("model", NULL, 2, modelName, size);
}

int PiGetVersion(const char *versionName, char *version, int *size)
{
    return versionName && give_text("version", versionName, 3, version, size);
}

/* VERSION_COMPARE: 0 when the printer's version of that name is the server's, 1 when not; -1 when
   the printer has no such version. */
int PiCompareVersion(const char *versionName, const char *serverVersion)
{
    char line[LINE_SIZE], *field[FIELDS];
    if (!versionName || !serverVersion || !find("version", versionName, line, field))
        return -1;
    return strcmp(field[3], serverVersion) != 0;
}

/* Result of the running firmware update (0: done). */
int PiGetResult(int *result)
{
    char line[LINE_SIZE], *field[FIELDS];
    if (!find("result", NULL, line, field))
        return 0;
    *result = atoi(field[2]);
    return 1;
}

int PiGetUpdateStatus(char *status, int *size)
{
    return give_text("progress", NULL, 2, status, size);
}
