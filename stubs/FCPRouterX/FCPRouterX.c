/* Stand-in for the chart router FCPRouterX.dll (outside native code), with the entry points the editor kernel (018
   Router) calls. It answers with the simplest valid layout: every area is accepted unless it overlaps an area of
   another element; a wire between two pins runs orthogonally (out of the source pin, one vertical at the middle, into
   the target pin), a wire to a margin runs straight to that margin. The records are the ones 018's RouterAreas and
   RouterConnections write (little endian, packed). */
#include <stdlib.h>
#include <string.h>

#define MAX_INSTANCES 64
#define AREA_SIZE 24       /* int type, int mode, short group, x, y, width, height, paramWidth, int result */
#define CONNECTION_SIZE 50 /* int type, short lx, ly, rx, ry, group, int end1, end2, 6 x short x/y, int result */

typedef struct { int used; short width, height, columns, rows, marginWidth; int areaCount; short *areas; } Instance;

static Instance s_Instances[MAX_INSTANCES];

static short get16(const unsigned char *p) { return (short)(p[0] | (p[1] << 8)); }
static int get32(const unsigned char *p) { return p[0] | (p[1] << 8) | (p[2] << 16) | (p[3] << 24); }
static void put16(unsigned char *p, short v) { p[0] = (unsigned char)v; p[1] = (unsigned char)(v >> 8); }
static void put32(unsigned char *p, int v) { put16(p, (short)v); put16(p + 2, (short)(v >> 16)); }

static Instance *get(int id) { return id >= 0 && id < MAX_INSTANCES && s_Instances[id].used ? &s_Instances[id] : NULL; }

int CreateInstance(void)
{
    for (int i = 0; i < MAX_INSTANCES; i++)
    {
        if (!s_Instances[i].used)
        {
            memset(&s_Instances[i], 0, sizeof(Instance));
            s_Instances[i].used = 1;
            return i;
        }
    }
    return -1;
}

int DeleteInstance(int id)
{
    Instance *instance = get(id);
    if (!instance) return 1;
    free(instance->areas);
    instance->used = 0;
    return 0;
}

int Init(int id, short width, short height, short columns, short rows, short marginWidth, short connectionWidth,
         unsigned char variableMargin, unsigned char twoLineMargin, unsigned char cartesian)
{
    Instance *instance = get(id);
    if (!instance) return 1;
    instance->width = width; instance->height = height; instance->columns = columns; instance->rows = rows;
    instance->marginWidth = marginWidth;
    instance->areaCount = 0;
    return 0;
}

/* Each element sends its areas as one group (the last one carries group 0); an area overlapping an area of an earlier
   element is a collision (result 1), the others are set (result 0). Kept as x, y, right, bottom, element. */
int AreasSet(int id, int count, unsigned char *data, unsigned char deleteArea)
{
    Instance *instance = get(id);
    if (!instance || count < 0) return 1;
    free(instance->areas);
    instance->areas = malloc(sizeof(short) * 5 * (count > 0 ? count : 1));
    instance->areaCount = 0;
    short element = 0;
    for (int i = 0; i < count; i++)
    {
        unsigned char *record = data + i * AREA_SIZE;
        short group = get16(record + 8), x = get16(record + 10), y = get16(record + 12);
        short right = x + get16(record + 14), bottom = y + get16(record + 16);
        int result = 0;
        for (int j = 0; j < instance->areaCount; j++)
        {
            short *other = instance->areas + j * 5;
            if (other[4] != element && x < other[2] && other[0] < right && y < other[3] && other[1] < bottom) result = 1;
        }
        short *area = instance->areas + instance->areaCount++ * 5;
        area[0] = x; area[1] = y; area[2] = right; area[3] = bottom; area[4] = element;
        put32(record + 20, result);
        if (group == 0) element++;
    }
    return 0;
}

enum { OutToIn = 1, InToOut, InToLeftMargin, OutToRightMargin };
enum { ConnectionIn = 1, ConnectionOut, LeftMargin, RightMargin };

int ConnectionsSet(int id, int count, unsigned char *data)
{
    Instance *instance = get(id);
    if (!instance || count < 0) return 1;
    short rightMargin = (short)(instance->width * instance->columns - instance->marginWidth);
    for (int i = 0; i < count; i++)
    {
        unsigned char *record = data + i * CONNECTION_SIZE;
        int type = get32(record);
        short lx = get16(record + 4), ly = get16(record + 6), rx = get16(record + 8), ry = get16(record + 10);
        short points[12];
        int n = 0, end1 = ConnectionOut, end2 = ConnectionIn;
        if (type == InToLeftMargin && rx < 0) { rx = instance->marginWidth - 1; ry = ly; end1 = ConnectionIn; end2 = LeftMargin; }
        if (type == OutToRightMargin && rx < 0) { rx = rightMargin; ry = ly; end2 = RightMargin; }
        points[n++] = lx; points[n++] = ly;
        if (ly != ry)
        {
            short middle = (short)((lx + rx) / 2);
            points[n++] = middle; points[n++] = ly;
            points[n++] = middle; points[n++] = ry;
        }
        points[n++] = rx; points[n++] = ry;
        for (int p = 0; p < 12; p++) put16(record + 22 + p * 2, p < n ? points[p] : -1);
        put32(record + 14, end1);
        put32(record + 18, end2);
        put32(record + 46, 0);
    }
    return 0;
}
