/*
 * Stands in for mirspl.dll, the auto-playlist engine that Zalnodor.Music.COM's AutoPlaylist calls
 * (somplGetHeapBytes, somplCreateInstance, somplGetWorkAreaBytes, somplSetWorkArea,
 * somplCreatePlaylist, somplGetPlaylist; somplRelease, somplReleaseWorkArea for completeness).
 * The uplift parameters are the four points (0..1) of the curve the user draws over the playlist.
 * Each place of the list gets a target level from that curve (linear between the points), and the
 * unused candidate whose level is nearest to it is taken; a candidate's level is its Y (quiet ..
 * active) scaled to 0..1 over the candidates. Ties go to the first candidate from a start chosen
 * by the seed. The list lives in the instance heap; above 1500 candidates the per-candidate marks
 * live in the work area the caller sets. Built by Zalnodor.Music.COM.csproj with gcc as
 * libmirspl.so and mapped by its .dll.config.
 */
#include <stdint.h>
#include <stddef.h>
#include <string.h>
#include <math.h>

#define SOMPL_MAGIC 0x4c504d53u
#define MAX_LIST 65535
#define HEAP_CANDIDATES 1500

typedef struct { uint32_t dwID; float fX; float fY; } ID_XY;
typedef struct { float fFirst; float fSecond; float fThird; float fFourth; } AutoPlParam;

typedef struct {
    uint32_t magic;
    uint32_t seed;
    uint8_t *work;
    uint32_t workBytes;
    uint32_t list[MAX_LIST];
    uint8_t used[HEAP_CANDIDATES];
} Sompl;

uint32_t somplGetHeapBytes(void)
{
    return (uint32_t)sizeof(Sompl);
}

void *somplCreateInstance(void *heap, uint32_t bytes, uint32_t seed)
{
    Sompl *s = (Sompl *)heap;
    if (s == NULL || bytes < sizeof(Sompl))
        return NULL;
    s->magic = SOMPL_MAGIC;
    s->seed = seed;
    s->work = NULL;
    s->workBytes = 0;
    return s;
}

int32_t somplRelease(void *h)
{
    Sompl *s = (Sompl *)h;
    if (s == NULL || s->magic != SOMPL_MAGIC)
        return -1;
    s->magic = 0;
    return 0;
}

uint32_t somplGetWorkAreaBytes(void *h, uint32_t candidates)
{
    (void)h;
    return candidates;
}

int32_t somplSetWorkArea(void *h, void *buf, uint32_t bytes)
{
    Sompl *s = (Sompl *)h;
    if (s == NULL || s->magic != SOMPL_MAGIC || buf == NULL)
        return -1;
    s->work = (uint8_t *)buf;
    s->workBytes = bytes;
    return 0;
}

int32_t somplReleaseWorkArea(void *h)
{
    Sompl *s = (Sompl *)h;
    if (s == NULL || s->magic != SOMPL_MAGIC)
        return -1;
    s->work = NULL;
    s->workBytes = 0;
    return 0;
}

uint16_t somplCreatePlaylist(void *h, const ID_XY *slate, uint32_t count, const AutoPlParam *uplift, uint16_t listSize)
{
    Sompl *s = (Sompl *)h;
    uint8_t *used;
    float curve[4], minY, maxY;
    uint32_t i, n, start;
    if (s == NULL || s->magic != SOMPL_MAGIC || slate == NULL || uplift == NULL || count == 0)
        return 0;
    if (count <= HEAP_CANDIDATES)
        used = s->used;
    else if (s->work != NULL && s->workBytes >= count)
        used = s->work;
    else
        return 0;
    memset(used, 0, count);

    curve[0] = uplift->fFirst;
    curve[1] = uplift->fSecond;
    curve[2] = uplift->fThird;
    curve[3] = uplift->fFourth;
    minY = maxY = slate[0].fY;
    for (i = 1; i < count; i++) {
        if (slate[i].fY < minY) minY = slate[i].fY;
        if (slate[i].fY > maxY) maxY = slate[i].fY;
    }

    n = listSize < count ? listSize : count;
    start = s->seed % count;
    for (i = 0; i < n; i++) {
        /* place i on the curve: 0 at the first point, 3 at the last */
        double pos = n > 1 ? 3.0 * i / (n - 1) : 0;
        int seg = pos >= 3 ? 2 : (int)pos;
        double target = curve[seg] + (curve[seg + 1] - curve[seg]) * (pos - seg);
        double best = INFINITY;
        uint32_t k, pick = 0;
        for (k = 0; k < count; k++) {
            uint32_t c = (start + k) % count;
            double level = maxY > minY ? (slate[c].fY - minY) / (maxY - minY) : 0.5;
            double dist = fabs(level - target);
            if (!used[c] && dist < best) {
                best = dist;
                pick = c;
            }
        }
        used[pick] = 1;
        s->list[i] = slate[pick].dwID;
    }
    return (uint16_t)n;
}

uint32_t *somplGetPlaylist(void *h)
{
    Sompl *s = (Sompl *)h;
    if (s == NULL || s->magic != SOMPL_MAGIC)
        return NULL;
    return s->list;
}
