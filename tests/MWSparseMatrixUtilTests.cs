/*
 * Tests MWSparseMatrixUtil on native sparse arrays, setting and reading elements by 1-based
 * subscripts or a column-major linear index. Each value crosses as a 1-by-1 numeric array handle.
 * Scalar and Value write and read that handle's first double through raw pointers, which is why
 * the class is unsafe. Matrix builds a fresh fixture per call, so tests can change it
 * independently.
 */
using System;
using System.Runtime.InteropServices;
using MathWorks.MIDELOR.NET.Utility;
using Xunit;

public unsafe class MWSparseMatrixUtilTests {
    [DllImport("mclmcrrt")] static extern IntPtr mxCreateSparse_730_proxy(ulong m, ulong n, ulong nzmax, int complexity);
    [DllImport("mclmcrrt")] static extern IntPtr mxCreateSparseLogicalMatrix_730_proxy(ulong m, ulong n, ulong nzmax);
    [DllImport("mclmcrrt")] static extern IntPtr mxCreateNumericMatrix_730_proxy(ulong m, ulong n, int classid, int complexity);
    [DllImport("mclmcrrt")] static extern int mxGetClassID_proxy(IntPtr pa);
    [DllImport("mclmcrrt")] static extern ulong mxGetNzmax_730_proxy(IntPtr pa);
    [DllImport("mclmcrrt")] static extern void* mxGetData_proxy(IntPtr pa);
    [DllImport("mclmcrrt")] static extern void* mxGetImagData_proxy(IntPtr pa);

    /// <summary>
    /// Makes a 1-by-1 real array with class id 6 and stores re as its one double.
    /// </summary>
    static IntPtr Scalar(double re) {
        IntPtr value = mxCreateNumericMatrix_730_proxy(1, 1, 6, 0);
        *(double*)mxGetData_proxy(value) = re;
        return value;
    }

    /// <summary>
    /// Reads only the first real double; imaginary parts go through mxGetImagData_proxy.
    /// </summary>
    static double Value(IntPtr pa) {
        return *(double*)mxGetData_proxy(pa);
    }

    // 3x3 double matrix with (2,1) = 1.5 and (1,3) = 4 stored.
    static MWSparseMatrixUtil Matrix() {
        var matrix = new MWSparseMatrixUtil(mxCreateSparse_730_proxy(3, 3, 4, 0));
        matrix.Set(new[] { 1, 3 }, Scalar(4));
        matrix.Set(new[] { 2, 1 }, Scalar(1.5));
        return matrix;
    }

    [Fact]
    public void GetReadsStoredElementsAndZeroElsewhere() {
        var matrix = Matrix();
        IntPtr element = matrix.Get(new[] { 2, 1 });
        Assert.Equal(6, mxGetClassID_proxy(element));
        Assert.Equal(1.5, Value(element));
        Assert.Equal(4, Value(matrix.Get(new[] { 1, 3 })));
        Assert.Equal(0, Value(matrix.Get(new[] { 1, 1 })));
        // Passing false selects the imaginary part, which is zero in this real matrix.
        Assert.Equal(0, Value(matrix.Get(new[] { 2, 1 }, false)));
    }

    [Fact]
    public void SetOverwritesStoredElement() {
        var matrix = Matrix();
        matrix.Set(new[] { 2, 1 }, Scalar(7));
        Assert.Equal(7, Value(matrix.Get(new[] { 2, 1 })));
        // The overwritten 7 shows at [1,0], and no second copy of 1.5 is left.
        Assert.Equal(new double[,] { { 0, 0, 4 }, { 7, 0, 0 }, { 0, 0, 0 } }, matrix.ToArray(true));
    }

    [Fact]
    public void ToArrayGivesDenseMatrixOfEitherPart() {
        var matrix = Matrix();
        Assert.Equal(new double[,] { { 0, 0, 4 }, { 1.5, 0, 0 }, { 0, 0, 0 } }, matrix.ToArray(true));
        // The imaginary part of a real matrix comes back as an all-zero 3-by-3 array.
        Assert.Equal(new double[3, 3], matrix.ToArray(false));
    }

    [Fact]
    public void ComplexElementsAreReadAndWrittenWithBothParts() {
        var matrix = new MWSparseMatrixUtil(mxCreateSparse_730_proxy(2, 2, 2, 1));
        IntPtr value = mxCreateNumericMatrix_730_proxy(1, 1, 6, 1);
        *(double*)mxGetData_proxy(value) = 1;
        *(double*)mxGetImagData_proxy(value) = 2;
        matrix.Set(new[] { 2, 2 }, value);
        IntPtr element = matrix.Get(new[] { 2, 2 });
        Assert.Equal(1, Value(element));
        Assert.Equal(2, *(double*)mxGetImagData_proxy(element));
        Assert.Equal(2, Value(matrix.Get(new[] { 2, 2 }, false)));
        // This overload writes only the imaginary part at (1,1), so its real part stays zero, as
        // the two dense arrays below show.
        matrix.Set(new[] { 1, 1 }, false, Scalar(5));
        Assert.Equal(new double[,] { { 0, 0 }, { 0, 1 } }, matrix.ToArray(true));
        Assert.Equal(new double[,] { { 5, 0 }, { 0, 2 } }, matrix.ToArray(false));
        // A real scalar stored at (2,2) replaces both parts, so the imaginary 2 there becomes 0.
        matrix.Set(new[] { 2, 2 }, Scalar(3));
        Assert.Equal(new double[,] { { 5, 0 }, { 0, 0 } }, matrix.ToArray(false));
    }

    [Fact]
    public void LogicalElementsAreReadAndWritten() {
        // Logical sparse matrix whose values are written and read as one-byte bools.
        var matrix = new MWSparseMatrixUtil(mxCreateSparseLogicalMatrix_730_proxy(2, 2, 1));
        IntPtr value = mxCreateNumericMatrix_730_proxy(1, 1, 3, 0);
        *(bool*)mxGetData_proxy(value) = true;
        matrix.Set(new[] { 1, 2 }, value);
        IntPtr element = matrix.Get(new[] { 1, 2 });
        Assert.Equal(3, mxGetClassID_proxy(element));
        Assert.True(*(bool*)mxGetData_proxy(element));
        Assert.False(*(bool*)mxGetData_proxy(matrix.Get(new[] { 2, 2 })));
    }

    [Fact]
    public void InsertingIntoFullStorageKeepsColumnsInOrder() {
        // Storage holds one element, and the inserts come out of column order, so storage must
        // grow and entries must land by column, then row.
        IntPtr sparse = mxCreateSparse_730_proxy(3, 3, 1, 0);
        var matrix = new MWSparseMatrixUtil(sparse);
        matrix.Set(new[] { 3, 2 }, Scalar(1));
        matrix.Set(new[] { 1, 2 }, Scalar(2));
        matrix.Set(new[] { 2, 3 }, Scalar(3));
        matrix.Set(new[] { 2, 1 }, Scalar(4));
        matrix.Set(new[] { 2, 2 }, Scalar(5));
        Assert.Equal(new double[,] { { 0, 2, 0 }, { 4, 5, 3 }, { 0, 1, 0 } }, matrix.ToArray(true));
        Assert.True(mxGetNzmax_730_proxy(sparse) >= 5);
    }

    [Fact]
    public void LinearIndexCountsDownColumns() {
        var matrix = Matrix();
        // Linear index 8 counts down columns of 3 rows: (3-1)*3 + 2 = 8, which is (2,3); likewise
        // 2 is (2,1).
        matrix.Set(new[] { 8 }, Scalar(9));
        Assert.Equal(9, Value(matrix.Get(new[] { 2, 3 })));
        Assert.Equal(1.5, Value(matrix.Get(new[] { 2 })));
    }

    [Theory]
    [InlineData(4)]
    [InlineData(8)]
    [InlineData(11)]
    public void UnhandledClassGivesNothing(int classid) {
        // A full 1-by-1 numeric matrix of each listed class id is passed in, not a sparse one.
        var matrix = new MWSparseMatrixUtil(mxCreateNumericMatrix_730_proxy(1, 1, classid, 0));
        // Such input makes Get return a zero handle and ToArray return null.
        Assert.Equal(IntPtr.Zero, matrix.Get(new[] { 1, 1 }));
        Assert.Null(matrix.ToArray(true));
    }
}
