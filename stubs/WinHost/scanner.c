/* Stand-in for the vendor DLLs that ScnDrvInst loads (stubs/WinHost): BrNsInst.dll (installs a
   network scanner device from a driver folder), BrScnSet.dll (gives the scanner its network
   address) and THoop.dll (opens a firewall port). Installing copies the driver folder's
   sub-folders (the TWAIN data source) into the current folder, which stands for %WINDIR%. What they would do to the machine goes to the
   host's state file (state.h): "scanner<TAB>hardware ID<TAB>compatible ID<TAB>driver folder",
   "netscan<TAB>hardware ID<TAB>mode<TAB>IP address<TAB>node name", "firewall<TAB>port<TAB>type<TAB>
   entry<TAB>service". */
#define _GNU_SOURCE /* strcasestr */
#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include "state.h"

#define E_FAIL 0x80004005

typedef struct {
    int dwIpMode;
    char szIpAddr[17], szNodeName[33], szReserve[2];
    int dwEnableSKey, dwEnablePass;
    char szPcName[16], szPassWord[5], szReserve2[3];
    int dwEnableIpSheet, dwEnableSkeySheet;
} BRNETSCANSET;

static int id_char(char c) { return isalnum((unsigned char)c) || c == '&' || c == '_'; }

/* 1 if an .inf file of the folder names the compatible ID as a whole ID. */
static int inf_names(const char *folder, const char *id)
{
    char path[1024], line[1024];
    struct dirent *e;
    int found = 0;
    DIR *dir = opendir(folder);
    if (!dir)
        return 0;
    while (!found && (e = readdir(dir))) {
        size_t n = strlen(e->d_name);
        FILE *fp;
        if (n < 4 || strcasecmp(e->d_name + n - 4, ".inf"))
            continue;
        snprintf(path, sizeof path, "%s/%s", folder, e->d_name);
        if (!(fp = fopen(path, "r")))
            continue;
        while (!found && fgets(line, sizeof line, fp))
            for (char *p = line; !found && (p = strcasestr(p, id)); p++)
                found = (p == line || !id_char(p[-1])) && !id_char(p[strlen(id)]);
        fclose(fp);
    }
    closedir(dir);
    return found;
}

/* Copies the tree below src into dst (depth 0: the sub-folders only, not the .inf beside them). */
static void copy_tree(const char *src, const char *dst, int depth)
{
    char from[1024], to[1024], buf[4096];
    struct dirent *e;
    struct stat st;
    DIR *dir = opendir(src);
    if (!dir)
        return;
    while ((e = readdir(dir))) {
        if (e->d_name[0] == '.')
            continue;
        snprintf(from, sizeof from, "%s/%s", src, e->d_name);
        snprintf(to, sizeof to, "%s/%s", dst, e->d_name);
        if (stat(from, &st))
            continue;
        if (S_ISDIR(st.st_mode)) {
            mkdir(to, 0755);
            copy_tree(from, to, depth + 1);
        } else if (depth > 0) {
            FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
            size_t n;
            while (out && (n = fread(buf, 1, sizeof buf, in)))
                fwrite(buf, 1, n, out);
            if (out)
                fclose(out);
            if (in)
                fclose(in);
        }
    }
    closedir(dir);
}

int InstallNetworkScanner(const char *compatId, const char *drvPath, char *hardwareId)
{
    st_rec *rec;
    char id[32];
    if (!compatId || !drvPath || !inf_names(drvPath, compatId))
        return (int)E_FAIL;
    st_load();
    snprintf(id, sizeof id, "ROOT\\IMAGE\\%04d", st_count("scanner"));
    rec = st_add("scanner", id);
    st_copy(rec->f[2], compatId);
    st_copy(rec->f[3], drvPath);
    st_save();
    copy_tree(drvPath, ".", 0);
    strcpy(hardwareId, id);
    return 0;
}

int BrScnSetup_Initialize(void)
{
    return 1;
}

/* Sets the address of the scanner installed last; *scnNum is the number of network scanners. */
int BrScnSetup_NetworkSetting(const BRNETSCANSET *set, int *scnNum, char *twainClass)
{
    st_rec *rec, *scanner = NULL;
    st_load();
    for (int i = 0; i < st_size(); i++)
        if (!strcmp(st_at(i)->f[0], "scanner"))
            scanner = st_at(i);
    if (!scanner)
        return (int)E_FAIL;
    rec = st_put("netscan", scanner->f[1]);
    snprintf(rec->f[2], ST_LEN, "%d", set->dwIpMode);
    st_copy(rec->f[3], set->szIpAddr);
    st_copy(rec->f[4], set->szNodeName);
    st_save();
    *scnNum = st_count("scanner");
    twainClass[0] = 0;
    return 0;
}

int WindowsFirewallPortOpen(int port, int openType, const char *entry, const char *service)
{
    char name[16];
    st_rec *rec;
    snprintf(name, sizeof name, "%d", port);
    st_load();
    rec = st_put("firewall", name);
    snprintf(rec->f[2], ST_LEN, "%d", openType);
    st_copy(rec->f[3], entry);
    st_copy(rec->f[4], service);
    st_save();
    return 1;
}
