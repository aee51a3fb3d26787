/* Stand-in for the Windows system calls the PlcSim add-in makes (kernel32, shell32), for Mono elsewhere: each
   assembly's .dll.config maps the Windows library names here. */
#include <stdint.h>
#include <time.h>

/* kernel32: milliseconds since the system started. */
uint64_t GetTickCount64(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint64_t)now.tv_sec * 1000u + (uint64_t)now.tv_nsec / 1000000u;
}

/* shell32: the taskbar's application id of the process; there is no taskbar to tell, so it only reports S_OK. */
int32_t SetCurrentProcessExplicitAppUserModelID(const uint16_t *appId)
{
    (void)appId;
    return 0;
}
