/* Stand-in for FcpOptiX.dll, the run-sequence optimizer the charts call (FcpServer): a context holds lists of
   sequence elements with their dependencies; the optimizer orders each list so that every element runs after the
   elements it depends on (begin elements first, end elements last, otherwise the old order), elements on a
   dependency cycle in their old order. Only the functions the callers use are here. */
#include <stdlib.h>
#include <string.h>

typedef struct { void *p; } Handle;
typedef struct { int code; } RESULT;
enum { OK = 0, NoMemory = 1, ProgrammingError = 2, WrongObjectType = 3, Warning_FlowPositionsNotChanged = 7 };
enum { Undefined = 0, Default = 1, ExecuteAtBegin = 2, ExecuteAtEnd = 3, ExecuteAtEndOfCycle = 4 };
enum Kind { KContext = 1, KElements, KElement, KDependency, KOptimizer };

typedef struct Object {
    enum Kind kind;
    struct Object *next;            /* the context's list of everything it owns */
    struct Object *parent;
    struct Object **children;       /* elements of a list */
    int count, capacity;
    int flag, endPriority, oldPosition, position, inDegree, cycle;
    struct Object *from, *to;       /* a dependency */
} Object;

static Handle handle(void *p) { Handle h; h.p = p; return h; }
static Object *as(Handle h, enum Kind kind, RESULT *err)
{
    Object *o = (Object *)h.p;
    err->code = o == 0 ? ProgrammingError : o->kind != kind ? WrongObjectType : OK;
    return err->code == OK ? o : 0;
}
static Object *create(Object *owner, enum Kind kind, RESULT *err)
{
    Object *o = (Object *)calloc(1, sizeof(Object));
    err->code = o ? OK : NoMemory;
    if (o) {
        o->kind = kind;
        o->parent = owner;
        if (owner) { o->next = owner->next; owner->next = o; }
    }
    return o;
}
static int add_child(Object *list, Object *child)
{
    if (list->count == list->capacity) {
        int capacity = list->capacity ? list->capacity * 2 : 16;
        Object **children = (Object **)realloc(list->children, capacity * sizeof(Object *));
        if (!children) return 0;
        list->children = children;
        list->capacity = capacity;
    }
    list->children[list->count++] = child;
    return 1;
}

Handle FCP_Context_Create(RESULT *err) { return handle(create(0, KContext, err)); }

void FCP_Context_Delete(RESULT *err, Handle contextHandle)
{
    Object *context = as(contextHandle, KContext, err);
    while (context) {
        Object *next = context->next;
        free(context->children);
        free(context);
        context = next;
    }
}

Handle FCP_SequenceFlowElements_Create(RESULT *err, Handle contextHandle, const char *name)
{
    Object *context = as(contextHandle, KContext, err);
    (void)name;
    return handle(context ? create(context, KElements, err) : 0);
}

Handle FCP_SequenceFlowElement_Create(RESULT *err, Handle elementsHandle, const char *name, int flag, int endPriority,
                                      int oldPositionInSequence)
{
    Object *list = as(elementsHandle, KElements, err), *element;
    (void)name;
    if (!list) return handle(0);
    /* an element's owner is the context, so that deleting the context frees it */
    element = create(list->parent, KElement, err);
    if (!element) return handle(0);
    element->parent = list;
    element->flag = flag;
    element->endPriority = endPriority;
    element->oldPosition = oldPositionInSequence;
    if (!add_child(list, element)) err->code = NoMemory;
    return handle(element);
}

Handle FCP_SequenceFlowDependency_Create(RESULT *err, Handle fromElementHandle, Handle toElementHandle)
{
    Object *from = as(fromElementHandle, KElement, err), *to = from ? as(toElementHandle, KElement, err) : 0, *dep;
    if (!to) return handle(0);
    if (from->parent != to->parent) { err->code = WrongObjectType; return handle(0); }
    dep = create(from->parent->parent, KDependency, err);
    if (!dep) return handle(0);
    dep->parent = from->parent;
    dep->from = from;
    dep->to = to;
    return handle(dep);
}

Handle FCP_Object_GetChild(RESULT *err, Handle objectHandle, int no)
{
    Object *list = as(objectHandle, KElements, err);
    if (list && (no < 0 || no >= list->count)) err->code = ProgrammingError;
    return handle(err->code == OK ? list->children[no] : 0);
}

void FCP_SequenceFlowElement_GetProperties(RESULT *err, Handle elementHandle, int *oldPositionInSequence,
                                           int *positionInSequence, int *flowPhaseFromEnd, int *isPartOfCycle,
                                           int *isEndRoot, Handle *relatedEndRoot)
{
    Object *element = as(elementHandle, KElement, err);
    if (!element) return;
    *oldPositionInSequence = element->oldPosition;
    *positionInSequence = element->position;
    *flowPhaseFromEnd = 0;
    *isPartOfCycle = element->cycle;
    *isEndRoot = 0;
    *relatedEndRoot = handle(0);
}

Handle FCP_SequenceFlowOptimizer_Create(RESULT *err) { return handle(create(0, KOptimizer, err)); }

void FCP_SequenceFlowOptimizer_Delete(RESULT *err, Handle optimizerHandle) { free(as(optimizerHandle, KOptimizer, err)); }

static int group(const Object *e) { return e->flag == ExecuteAtBegin ? 0 : e->flag == ExecuteAtEnd || e->flag == ExecuteAtEndOfCycle ? 2 : 1; }

/* Whether a runs before b when nothing else decides: begin before default before end, then the old order. */
static int before(const Object *a, const Object *b)
{
    if (group(a) != group(b)) return group(a) < group(b);
    return a->oldPosition < b->oldPosition;
}

void FCP_SequenceFlowOptimizer_Optimize(RESULT *err, Handle optimizerHandle, Handle objectHandle)
{
    Object *optimizer = as(optimizerHandle, KOptimizer, err), *list = optimizer ? as(objectHandle, KElements, err) : 0;
    Object *o;
    int placed, i, changed = 0;
    if (!list) return;
    for (i = 0; i < list->count; ++i) { list->children[i]->position = 0; list->children[i]->inDegree = 0; list->children[i]->cycle = 0; }
    for (o = list->parent->next; o; o = o->next)
        if (o->kind == KDependency && o->parent == list) o->to->inDegree++;
    for (placed = 1; placed <= list->count; ++placed) {
        /* the first free element by the tie order, one without open dependencies if there is one */
        Object *next = 0, *blocked = 0;
        for (i = 0; i < list->count; ++i) {
            Object *e = list->children[i];
            if (e->position) continue;
            if (e->inDegree == 0) { if (!next || before(e, next)) next = e; }
            else if (!blocked || before(e, blocked)) blocked = e;
        }
        if (!next) { next = blocked; next->cycle = 1; }
        next->position = placed;
        for (o = list->parent->next; o; o = o->next)
            if (o->kind == KDependency && o->parent == list && o->from == next && !o->to->position) o->to->inDegree--;
    }
    /* unchanged when the new order is the old one */
    for (i = 0; i < list->count; ++i) {
        int j, rank = 1;
        for (j = 0; j < list->count; ++j)
            if (list->children[j]->oldPosition < list->children[i]->oldPosition) ++rank;
        if (rank != list->children[i]->position) changed = 1;
    }
    err->code = changed ? OK : Warning_FlowPositionsNotChanged;
}
