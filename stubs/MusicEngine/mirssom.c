/*
 * Stands in for mirssom.dll, the song analysis engine that Zalnodor.Music.COM's MusicSommelier
 * calls (som1PtGetHeapBytes, som1PtCreateInstance, som1PtAddData, som1PtAnalysis, som1PtRelease).
 * The instance lives in the heap the caller allocates. From the 16-bit PCM handed in it measures
 * loudness (RMS of the mono mix) and brightness (the frequency a sine with the same ratio of
 * first-difference energy to energy would have) and maps them onto the impression map (-4..4):
 * Y from quiet (-4, -40 dBFS) to active (+4, -5 dBFS), X from hard/bright (-4, 8 kHz) to
 * soft/dull (+4, 100 Hz), drawn in to just inside the map's disc of radius 4 (the auto
 * playlist's "All" bubble, which takes the points strictly inside it). The climax (ZapPos,
 * seconds) is the start of the loudest whole second.
 * Built by Zalnodor.Music.COM.csproj with gcc as libmirssom.so and mapped by its .dll.config.
 */
#include <stdint.h>
#include <stddef.h>
#include <math.h>

#define MIRS_E_SUCCESS 0
#define MIRS_E_POINTER (-13)
#define MIRS_E_SHORT_TIME (-22)
#define MIRS_E_INIT (-23)
#define MIRS_E_ADD_END (-26)

#define MAX_SECONDS 4096
#define SOM1PT_MAGIC 0x53314d50u

typedef struct {
    uint32_t magic;
    uint32_t fs;
    uint32_t channels;
    uint32_t msec;
    uint64_t frames;
    double sum_sq;          /* energy of the mono mix */
    double sum_diff_sq;     /* energy of its first difference */
    double prev;            /* last mono sample */
    double second_sq;       /* energy of the current second so far */
    uint32_t second_frames;
    uint32_t seconds;       /* whole seconds stored in loudness[] */
    float loudness[MAX_SECONDS];
} Som1Pt;

static uint32_t fs_of_id(uint32_t id)
{
    switch (id) {
    case 1: return 22050;
    case 2: return 32000;
    case 3: return 44100;
    case 4: return 48000;
    default: return 0;
    }
}

uint32_t som1PtGetHeapBytes(void)
{
    return (uint32_t)sizeof(Som1Pt);
}

void *som1PtCreateInstance(void *heap, uint32_t bytes, uint32_t fsId, uint32_t channels, uint32_t msec)
{
    Som1Pt *s = (Som1Pt *)heap;
    uint32_t fs = fs_of_id(fsId);
    if (s == NULL || bytes < sizeof(Som1Pt) || fs == 0 || (channels != 1 && channels != 2))
        return NULL;
    s->magic = SOM1PT_MAGIC;
    s->fs = fs;
    s->channels = channels;
    s->msec = msec;
    s->frames = 0;
    s->sum_sq = s->sum_diff_sq = s->prev = s->second_sq = 0;
    s->second_frames = 0;
    s->seconds = 0;
    return s;
}

int32_t som1PtRelease(void *h)
{
    Som1Pt *s = (Som1Pt *)h;
    if (s == NULL || s->magic != SOM1PT_MAGIC)
        return MIRS_E_POINTER;
    s->magic = 0;
    return MIRS_E_SUCCESS;
}

/* count is the number of frames; the buffer holds count * channels interleaved samples. */
int32_t som1PtAddData(void *h, const int16_t *sound, uint32_t count)
{
    Som1Pt *s = (Som1Pt *)h;
    uint32_t i;
    if (s == NULL || s->magic != SOM1PT_MAGIC || sound == NULL)
        return MIRS_E_POINTER;
    for (i = 0; i < count; i++) {
        double v = s->channels == 2 ? (sound[2 * i] + (double)sound[2 * i + 1]) / 2 : sound[i];
        double d = v - s->prev;
        if (s->seconds >= MAX_SECONDS)
            return MIRS_E_ADD_END;
        s->sum_sq += v * v;
        if (s->frames > 0)
            s->sum_diff_sq += d * d;
        s->prev = v;
        s->frames++;
        s->second_sq += v * v;
        if (++s->second_frames == s->fs) {
            s->loudness[s->seconds++] = (float)(s->second_sq / s->fs);
            s->second_sq = 0;
            s->second_frames = 0;
        }
    }
    return MIRS_E_SUCCESS;
}

static float clamp4(double v)
{
    return (float)(v < -4 ? -4 : v > 4 ? 4 : v);
}

int32_t som1PtAnalysis(void *h, float *x, float *y, float *zapSec)
{
    Som1Pt *s = (Som1Pt *)h;
    double ms, db, ratio, freq;
    uint32_t i, loudest = 0;
    if (s == NULL || s->magic != SOM1PT_MAGIC || x == NULL || y == NULL || zapSec == NULL)
        return MIRS_E_POINTER;
    if (s->seconds == 0)
        return MIRS_E_SHORT_TIME;

    ms = s->sum_sq / (double)s->frames;
    db = ms > 0 ? 10 * log10(ms / (32768.0 * 32768.0)) : -100;
    *y = clamp4((db + 40) / 35 * 8 - 4);

    ratio = s->sum_sq > 0 ? sqrt(s->sum_diff_sq / s->sum_sq) / 2 : 0;
    freq = s->fs / M_PI * asin(ratio > 1 ? 1 : ratio);
    *x = freq > 0 ? clamp4(4 - 8 * (log2(freq) - log2(100.0)) / (log2(8000.0) - log2(100.0))) : 0;
    if (hypot(*x, *y) > 3.99)
    {
        double scale = 3.99 / hypot(*x, *y);
        *x = (float)(*x * scale);
        *y = (float)(*y * scale);
    }

    for (i = 1; i < s->seconds; i++)
        if (s->loudness[i] > s->loudness[loudest])
            loudest = i;
    *zapSec = (float)loudest;
    return MIRS_E_SUCCESS;
}
