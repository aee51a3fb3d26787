/* Stand-in for Siemens.Automation.ObjectFrame.Loader.dll, the platform loader's file check: it vouches for no file
   (its answer is empty, which never matches the caller's hash) and shows its prompt on standard error. */
#include <stdio.h>
#include <stdint.h>

/* Would write the loader's hash of "{salt}true{filename}" to result; writes nothing. */
void Check(const uint16_t *filename, int salt, unsigned char *result, int resultMaxLen, int *resultLen)
{
    (void)filename; (void)salt; (void)result; (void)resultMaxLen;
    *resultLen = 0;
}

/* The message (UTF-16), one line on standard error; characters beyond ASCII show as '?'. */
void PromptMessage(const uint16_t *message)
{
    for (; *message; message++)
    {
        fputc(*message < 128 ? (int)*message : '?', stderr);
    }
    fputc('\n', stderr);
}
