/* Stand-in for Windows' COM library (ole32.dll), which is not on this machine: a class registry
   (CoRegisterClassObject, CoCreateInstance) for Mono's `new` of a ComImport class, and the crypt
   component's native connection point (cp_new, cp_sinks). */
#include <stdlib.h>
#include <string.h>

typedef int HRESULT;
typedef struct { unsigned char b[16]; } GUID;
typedef struct Unk { struct UnkVtbl *v; } Unk;
struct UnkVtbl {
	HRESULT (*QueryInterface)(Unk *, const GUID *, void **);
	unsigned (*AddRef)(Unk *);
	unsigned (*Release)(Unk *);
	HRESULT (*CreateInstance)(Unk *, Unk *, const GUID *, void **); /* IClassFactory */
};

#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define CONNECT_E_ADVISELIMIT ((HRESULT)0x80040201)

static struct Class { GUID clsid; Unk *factory; struct Class *next; } *classes;

HRESULT CoRegisterClassObject(const GUID *clsid, Unk *factory, unsigned context, unsigned flags, unsigned *reg)
{
	struct Class *c = malloc(sizeof *c);
	c->clsid = *clsid;
	c->factory = factory;
	c->next = classes;
	classes = c;
	factory->v->AddRef(factory);
	if (reg)
		*reg = 0;
	return 0;
}

HRESULT CoCreateInstance(const GUID *clsid, Unk *outer, unsigned context, const GUID *iid, void **out)
{
	for (struct Class *c = classes; c; c = c->next)
		if (!memcmp(&c->clsid, clsid, sizeof *clsid))
			return c->factory->v->CreateInstance(c->factory, outer, iid, out);
	*out = NULL;
	return REGDB_E_CLASSNOTREG;
}

/* The connection point: IUnknown and IConnectionPoint, with its sinks by cookie (index + 1). */
enum { MAX_SINKS = 64 };
typedef struct Point { void **v; unsigned refs; Unk *sinks[MAX_SINKS]; } Point;

static const GUID IID_IUnknown = {{0, 0, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IConnectionPoint = {{0x86, 0xB2, 0x96, 0xB1, 0xB4, 0xBA, 0x1A, 0x10,
	0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};

static unsigned cp_AddRef(Point *p) { return ++p->refs; }

static unsigned cp_Release(Point *p)
{
	unsigned refs = --p->refs;
	if (!refs) {
		for (int i = 0; i < MAX_SINKS; i++)
			if (p->sinks[i])
				p->sinks[i]->v->Release(p->sinks[i]);
		free(p);
	}
	return refs;
}

static HRESULT cp_QueryInterface(Point *p, const GUID *iid, void **out)
{
	if (memcmp(iid, &IID_IUnknown, sizeof *iid) && memcmp(iid, &IID_IConnectionPoint, sizeof *iid)) {
		*out = NULL;
		return E_NOINTERFACE;
	}
	cp_AddRef(p);
	*out = p;
	return 0;
}

static HRESULT cp_NotImpl(void) { return E_NOTIMPL; }

static HRESULT cp_Advise(Point *p, Unk *sink, unsigned *cookie)
{
	for (int i = 0; i < MAX_SINKS; i++)
		if (!p->sinks[i]) {
			sink->v->AddRef(sink);
			p->sinks[i] = sink;
			*cookie = i + 1;
			return 0;
		}
	return CONNECT_E_ADVISELIMIT;
}

static HRESULT cp_Unadvise(Point *p, unsigned cookie)
{
	if (cookie < 1 || cookie > MAX_SINKS || !p->sinks[cookie - 1])
		return CONNECT_E_NOCONNECTION;
	p->sinks[cookie - 1]->v->Release(p->sinks[cookie - 1]);
	p->sinks[cookie - 1] = NULL;
	return 0;
}

static void *cp_vtbl[] = {cp_QueryInterface, cp_AddRef, cp_Release, cp_NotImpl, cp_NotImpl,
	cp_Advise, cp_Unadvise, cp_NotImpl};

/* A new connection point, held once by its caller. */
void *cp_new(void)
{
	Point *p = calloc(1, sizeof *p);
	p->v = cp_vtbl;
	p->refs = 1;
	return p;
}

/* Copies the advised sinks, at most max, into out; returns how many. */
int cp_sinks(Point *p, Unk **out, int max)
{
	int n = 0;
	for (int i = 0; i < MAX_SINKS && n < max; i++)
		if (p->sinks[i])
			out[n++] = p->sinks[i];
	return n;
}
