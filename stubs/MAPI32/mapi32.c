/*
 * Stand-in for Simple MAPI's MAPISendMail of MAPI32.DLL (the user's mail program), which 001 calls to open a
 * new message with the scanned pages attached (see README, "Stand-ins"). It checks the attachments as the
 * mail program would (MAPI_E_ATTACHMENT_NOT_FOUND, 11, for a file that is not there) and writes the message
 * it would open to MAPI32.state in the current folder: a line "subject<TAB>text", a line
 * "to<TAB>name<TAB>address" for each recipient, a line "file<TAB>path<TAB>name" for each attachment.
 * Strings come as char *, as CharSet.Ansi passes them.
 */
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

typedef struct {
    int32_t reserved;
    int32_t recipClass;
    char *name;
    char *address;
    int32_t eIDSize;
    void *entryID;
} MapiRecipDesc;

typedef struct {
    int32_t reserved;
    int32_t flags;
    int32_t position;
    char *path;
    char *name;
    void *type;
} MapiFileDesc;

typedef struct {
    int32_t reserved;
    char *subject;
    char *noteText;
    char *messageType;
    char *dateReceived;
    char *conversationID;
    int32_t flags;
    void *originator;
    int32_t recipCount;
    MapiRecipDesc *recips;
    int32_t fileCount;
    MapiFileDesc *files;
} MapiMessage;

#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

static const char *text(const char *s)
{
    return s ? s : "";
}

int32_t MAPISendMail(void *session, void *hwnd, MapiMessage *message, int32_t flags, int32_t reserved)
{
    int32_t i;
    FILE *state;
    (void)session; (void)hwnd; (void)flags; (void)reserved;
    for (i = 0; i < message->fileCount; i++) {
        if (message->files[i].path == NULL || access(message->files[i].path, R_OK) != 0) {
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        }
    }
    state = fopen("MAPI32.state", "w");
    if (state == NULL) {
        return MAPI_E_FAILURE;
    }
    fprintf(state, "subject\t%s\t%s\n", text(message->subject), text(message->noteText));
    for (i = 0; i < message->recipCount; i++) {
        fprintf(state, "to\t%s\t%s\n", text(message->recips[i].name), text(message->recips[i].address));
    }
    for (i = 0; i < message->fileCount; i++) {
        fprintf(state, "file\t%s\t%s\n", message->files[i].path, text(message->files[i].name));
    }
    fclose(state);
    return 0;
}
