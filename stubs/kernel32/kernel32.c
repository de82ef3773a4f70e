/* Stand-in for the two kernel32.dll timer calls PerfCounter makes (QueryPerformanceCounter and
   QueryPerformanceFrequency), which Mono lacks: a monotonic clock counted in nanoseconds. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0) return 0;
    *count = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000;
    return 1;
}
