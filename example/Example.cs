/*
 * Builds a 3-by-3 sparse matrix with MWSparseMatrixUtil, sets three elements by 1-based row and
 * column, reads one back and prints every element. Each value moves as a 1-by-1 native array
 * handle: Scalar wraps a double before Set, and Get's result is read through its data pointer.
 */
using System;
using System.Runtime.InteropServices;
using MathWorks.MIDELOR.NET.Utility;

static class Example {
    [DllImport("mclmcrrt")] static extern IntPtr mxCreateSparse_730_proxy(ulong m, ulong n, ulong nzmax, int complexity);
    [DllImport("mclmcrrt")] static extern IntPtr mxCreateNumericMatrix_730_proxy(ulong m, ulong n, int classid, int complexity);
    [DllImport("mclmcrrt")] static extern IntPtr mxGetData_proxy(IntPtr pa);

    static IntPtr Scalar(double value) {
        IntPtr scalar = mxCreateNumericMatrix_730_proxy(1, 1, 6, 0);
        Marshal.Copy(new[] { value }, 0, mxGetData_proxy(scalar), 1);
        return scalar;
    }

    static void Main() {
        var matrix = new MWSparseMatrixUtil(mxCreateSparse_730_proxy(3, 3, 2, 0));
        matrix.Set(new[] { 1, 1 }, Scalar(1.5));
        matrix.Set(new[] { 2, 3 }, Scalar(-2));
        matrix.Set(new[] { 3, 2 }, Scalar(4));
        var element = new double[1];
        Marshal.Copy(mxGetData_proxy(matrix.Get(new[] { 2, 3 })), element, 0, 1);
        Console.WriteLine("(2,3) = " + element[0]);
        // Passing true asks for the real part, indexed [row, column]; row 2 prints 0 0 -2 and row
        // 3 prints 0 4 0.
        var dense = (double[,])matrix.ToArray(true);
        for (int row = 0; row < 3; row++) {
            for (int column = 0; column < 3; column++) {
                Console.Write(dense[row, column].ToString().PadLeft(6));
            }
            Console.WriteLine();
        }
    }
}
