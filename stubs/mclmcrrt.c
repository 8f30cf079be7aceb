/* Stand-in for the MATLAB Runtime's proxy library (mclmcrrt), which can't be had here.
   It holds just the entry points that Module1 declares, and the create calls that its callers use.
   Sparse matrices are kept in compressed columns: jc has n+1 entries; ir and the data hold
   the stored elements, column by column; nzmax is the room allocated. Memory comes from malloc. */
#include <stdlib.h>
#include <stdint.h>

typedef struct mxArray_tag {
    int classid;
    uint64_t m, n, nzmax;
    void *data, *imag;
    uint64_t *ir, *jc;
} mxArray;

/* Element size of each class id: logical 3, char 4, double 6, single 7, int8 8 ... int64 14. */
static size_t element_size(int classid) {
    static const size_t sizes[] = { 0, 0, 0, 1, 2, 0, 8, 4, 1, 1, 2, 2, 4, 4, 8 };
    return sizes[classid];
}

static mxArray *create(int classid, uint64_t m, uint64_t n, uint64_t count, int complexity) {
    mxArray *pa = calloc(1, sizeof(mxArray));
    pa->classid = classid;
    pa->m = m;
    pa->n = n;
    pa->data = calloc(count, element_size(classid));
    pa->imag = complexity ? calloc(count, element_size(classid)) : NULL;
    return pa;
}

mxArray *mxCreateNumericMatrix_730_proxy(uint64_t m, uint64_t n, int classid, int complexity) {
    return create(classid, m, n, m * n, complexity);
}

static mxArray *create_sparse(int classid, uint64_t m, uint64_t n, uint64_t nzmax, int complexity) {
    if (nzmax == 0) nzmax = 1;
    mxArray *pa = create(classid, m, n, nzmax, complexity);
    pa->nzmax = nzmax;
    pa->ir = calloc(nzmax, sizeof(uint64_t));
    pa->jc = calloc(n + 1, sizeof(uint64_t));
    return pa;
}

mxArray *mxCreateSparse_730_proxy(uint64_t m, uint64_t n, uint64_t nzmax, int complexity) {
    return create_sparse(6, m, n, nzmax, complexity);
}

mxArray *mxCreateSparseLogicalMatrix_730_proxy(uint64_t m, uint64_t n, uint64_t nzmax) {
    return create_sparse(3, m, n, nzmax, 0);
}

int mxGetClassID_proxy(const mxArray *pa) { return pa->classid; }
uint8_t mxIsLogical_proxy(const mxArray *pa) { return pa->classid == 3; }
uint8_t mxIsComplex_proxy(const mxArray *pa) { return pa->imag != NULL; }
void *mxGetData_proxy(const mxArray *pa) { return pa->data; }
void *mxGetImagData_proxy(const mxArray *pa) { return pa->imag; }
void mxSetData_proxy(mxArray *pa, void *data) { pa->data = data; }
void mxSetImagData_proxy(mxArray *pa, void *data) { pa->imag = data; }
void mxFree_proxy(void *ptr) { free(ptr); }
uint64_t mxGetM_proxy(const mxArray *pa) { return pa->m; }
uint64_t mxGetN_proxy(const mxArray *pa) { return pa->n; }
uint64_t *mxGetIr_730_proxy(const mxArray *pa) { return pa->ir; }
uint64_t *mxGetJc_730_proxy(const mxArray *pa) { return pa->jc; }
uint64_t mxGetNzmax_730_proxy(const mxArray *pa) { return pa->nzmax; }

void mxSetNzmax_730_proxy(mxArray *pa, uint64_t nzmax) {
    size_t size = element_size(pa->classid);
    if (nzmax == 0) nzmax = 1;
    pa->ir = realloc(pa->ir, nzmax * sizeof(uint64_t));
    pa->data = realloc(pa->data, nzmax * size);
    if (pa->imag) pa->imag = realloc(pa->imag, nzmax * size);
    pa->nzmax = nzmax;
}
