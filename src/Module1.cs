/*
 * Reads, writes and exports single elements of a sparse mxArray reached through a raw pointer,
 * using its compressed-column layout. MWSparseMatrixUtil holds the pointer and picks a typed
 * Module1 helper from the array's class ID. Module1 declares the native entry points in "mclmcrrt"
 * and does the work. Its Find method turns 1-based indices into a position in the ir and data
 * buffers, GetElement and SetElement read or insert at that position, and ToArray walks every
 * column. The structs with fixed sizes only give native layouts a size and name for pointers.
 */
using Standard;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
namespace Standard {
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct LessThanComparer {
        [SpecialName]
        public static unsafe void LessThan(LessThanComparer* left, LessThanComparer* right) {
        }
    }
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct AssignmentHelper {
        /// <summary>
        /// Copies the value at right into left through Module1.Assign; both pointers must point at
        /// valid storage.
        /// </summary>
        [SpecialName]
        public static unsafe void Assign(AssignmentHelper* left, AssignmentHelper* right) {
            Module1.Assign(left, right);
        }
    }
}
/// <summary>
/// StructLayout Size fixes the struct at 29 bytes; the single long field only sets the alignment
/// and does not give the struct its size, and the same holds for the other Record types.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 29), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record29 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 31), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record31 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 32), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record32 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 33), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record33 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 34), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record34 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 35), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record35 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 36), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record36A {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 37), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record37 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 38), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record38 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 39), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record39 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 40), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record40 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 41), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record41 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 42), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record42 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 43), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record43 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 19), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record19 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 46), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record46 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 49), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record49 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 53), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record53 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 54), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record54 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 57), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record57 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 65), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record65 {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 90), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record90 {
    private long _data;
}
/// <summary>
/// The int field gives 4-byte alignment, and Size still sets the whole 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record20A {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record28A {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record36B {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record20B {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record28B {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record36C {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Record12 {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct EHExceptionRecord {
    private long _data;
    [StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass, CLSCompliant(false), DebugInfoInPDB, MiscellaneousBits(65)]
    public struct EHParameters {
        private long _data;
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Handle4A {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct HINSTANCE__ {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct Handle4C {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128A {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128B {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128C {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128D {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128E {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128F {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128G {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 128), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record128H {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80A {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80B {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80C {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80D {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80E {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80F {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct Record80G {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct RE_Context {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct RE_Evaluation_IO {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct RE_Evaluation_Inputs {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct RE_Replaceable {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _Collvec {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _Ctypevec {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _Cvtvec {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _EXCEPTION_POINTERS {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 16), UnsafeValueType, NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _GUID {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _SECURITY_ATTRIBUTES {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct __type_info_node {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct __utMemFreeDestructor {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _iobuf {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _ldiv_t {
    private int _data;
}
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _memory_context {
    private long _data;
}
[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct _s__CatchableType {
    private int _data;
}
/// <summary>
/// This struct has no fields and, in this code, appears only as a pointer target for native arrays,
/// never by value.
/// </summary>
[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct mxArray_tag {
}
namespace Standard {
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct ThreeWayComparer {
        [SpecialName]
        public static unsafe void Compare(ThreeWayComparer* left, ThreeWayComparer* right) {
        }
    }
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct EqualityHelper {
        [SpecialName]
        public static unsafe void AreEqual(EqualityHelper* left, EqualityHelper* right) {
        }
    }
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct SwapHelper {
        /// <summary>
        /// Exchanges the two values through Module1.Swap, which needs both pointers valid at once.
        /// </summary>
        [SpecialName]
        public static unsafe void Swap(SwapHelper* left, SwapHelper* right) {
            Module1.Swap(left, right);
        }
    }
}
namespace MathWorks.MIDELOR.NET.Utility {
    /// <summary>
    /// Each public method reads the class ID of the wrapped array on every call, so the dispatch
    /// always follows the array's current class.
    /// </summary>
    public class MWSparseMatrixUtil {
        /// <summary>
        /// This is the native array that all element access goes through; the class never frees or
        /// replaces it, so the caller must keep the array alive while this object is in use.
        /// </summary>
        private unsafe mxArray_tag* m_pMXArray;
        /// <summary>
        /// The address is cast without any check, so whatever the IntPtr holds is passed on to
        /// every later native call.
        /// </summary>
        public unsafe MWSparseMatrixUtil(IntPtr mxSparse) {
            m_pMXArray = (mxArray_tag*)mxSparse.ToPointer();
        }
        /// <summary>
        /// The result is a new 1x1 non-complex mxArray of the same class holding one component of
        /// the element. Classes without a helper give IntPtr.Zero instead.
        /// </summary>
        public unsafe IntPtr Get(int[] indices, [MarshalAs(UnmanagedType.U1)] bool realComponent) {
            IntPtr result;
            // Subtracting 6 maps class IDs 6 to 14 onto cases 0 to 8. For example, ID 6 becomes
            // case 0 and reads doubles, and ID 14 becomes case 8 and reads 64-bit integers. IDs 8,
            // 11 and 13 and anything outside that range give IntPtr.Zero.
            switch (Module1.mxGetClassID_proxy(m_pMXArray) - 6) {
            case 0:
                result = new IntPtr(Module1.GetDoubleElement(m_pMXArray, indices, realComponent));
                break;
            case 1:
                result = new IntPtr(Module1.GetSingleElement(m_pMXArray, indices, realComponent));
                break;
            case 2:
case 7:
                result = IntPtr.Zero;
                break;
            case 3:
                result = new IntPtr(Module1.GetUInt8Element(m_pMXArray, indices, realComponent));
                break;
            case 4:
                result = new IntPtr(Module1.GetInt16Element(m_pMXArray, indices, realComponent));
                break;
            case 5:
                result = IntPtr.Zero;
                break;
            case 6:
                result = new IntPtr(Module1.GetInt32Element(m_pMXArray, indices, realComponent));
                break;
            case 8:
                result = new IntPtr(Module1.GetInt64Element(m_pMXArray, indices, realComponent));
                break;
            default:
                result = IntPtr.Zero;
                break;
            }
            return result;
        }
        /// <summary>
        /// Returns the whole element as a new 1x1 array: logical arrays read bool values, real
        /// arrays return the real scalar as is, and complex arrays combine both components.
        /// </summary>
        public unsafe IntPtr Get(int[] indices) {
            // Logical arrays are checked before the class switch, so they never reach the numeric
            // helpers.
            if (Module1.mxIsLogical_proxy(m_pMXArray)) {
                return new IntPtr(Module1.GetLogicalElement(m_pMXArray, indices, true));
            }
            // The real part is read first in every numeric case, because both the plain and the
            // complex result are built from it.
            IntPtr realPart = this.Get(indices, true);
            if (!Module1.mxIsComplex_proxy(m_pMXArray)) {
                return realPart;
            }
            mxArray_tag* pRealPart = (mxArray_tag*)realPart.ToPointer();
            mxArray_tag* pImagPart = (mxArray_tag*)this.Get(indices, false).ToPointer();
            // The scalar was created with the sparse array's own class, so its class ID matches
            // and the new complex scalar has the same element type.
            int classId = Module1.mxGetClassID_proxy(pRealPart);
            // The last argument 1 asks for a complex matrix, so the new array has both a real and
            // an imaginary buffer.
            mxArray_tag* array = Module1.mxCreateNumericMatrix_730_proxy(1ul, 1ul, classId, 1);
            void* data = Module1.mxGetData_proxy(pRealPart);
            void* imagPartData = Module1.mxGetData_proxy(pImagPart);
            void* arrayData = Module1.mxGetData_proxy(array);
            void* imagData = Module1.mxGetImagData_proxy(array);
            // The new array's own buffers are freed and replaced by the data buffers of the two
            // one-element results, so no values are copied. Those buffers are then referenced both
            // by the returned array and by the two intermediate scalars.
            Module1.mxFree_proxy(arrayData);
            Module1.mxFree_proxy(imagData);
            Module1.mxSetData_proxy(array, data);
            Module1.mxSetImagData_proxy(array, imagPartData);
            return new IntPtr(array);
        }
        /// <summary>
        /// Writes one component of an element from the first value of pValueArray. The value buffer
        /// is read as the target's element type, so the value array should hold the same class.
        /// Classes without a helper are skipped silently.
        /// </summary>
        public unsafe void Set(int[] indices, [MarshalAs(UnmanagedType.U1)] bool realComponent, IntPtr pValueArray) {
            int classId = Module1.mxGetClassID_proxy(m_pMXArray);
            // The source buffer is fetched once before the dispatch. Each typed setter reads a
            // single value of its own type from it.
            void* data = Module1.mxGetData_proxy((mxArray_tag*)pValueArray.ToPointer());
            switch (classId - 6) {
            case 0:
                Module1.SetDoubleElement(m_pMXArray, indices, realComponent, data);
                break;
            case 1:
                Module1.SetSingleElement(m_pMXArray, indices, realComponent, data);
                break;
            case 2:
case 7:
                break;
            case 3:
                Module1.SetUInt8Element(m_pMXArray, indices, realComponent, data);
                break;
            case 4:
                Module1.SetInt16Element(m_pMXArray, indices, realComponent, data);
                break;
            case 5:
                break;
            case 6:
                Module1.SetInt32Element(m_pMXArray, indices, realComponent, data);
                break;
            case 8:
                Module1.SetInt64Element(m_pMXArray, indices, realComponent, data);
                break;
            }
        }
        /// <summary>
        /// Writes a whole element: logical arrays take the value as bool, and numeric arrays take
        /// the real part and then fill the imaginary part when the target is complex.
        /// </summary>
        public unsafe void Set(int[] indices, IntPtr pValueArray) {
            mxArray_tag* ptr = (mxArray_tag*)pValueArray.ToPointer();
            void* data = Module1.mxGetData_proxy(ptr);
            if (Module1.mxIsLogical_proxy(m_pMXArray)) {
                Module1.SetLogicalElement(m_pMXArray, indices, true, data);
            } else {
                // The real write runs first, so a missing entry is inserted here and the imaginary
                // write below then finds it in place.
                this.Set(indices, true, pValueArray);
                // SetElement only reads a value through mxGetData, so the source's imaginary
                // buffer is put in as the data of a temporary 1x1 real array and passed on as that
                // array's real part.
                if (Module1.mxIsComplex_proxy(m_pMXArray) && Module1.mxIsComplex_proxy(ptr)) {
                    int classId = Module1.mxGetClassID_proxy(m_pMXArray);
                    var pArray = Module1.mxCreateNumericMatrix_730_proxy(1ul, 1ul, classId, 0);
                    var imagData = Module1.mxGetImagData_proxy(ptr);
                    var arrayData = Module1.mxGetData_proxy(pArray);
                    Module1.mxFree_proxy(arrayData);
                    Module1.mxSetData_proxy(pArray, imagData);
                    this.Set(indices, false, new IntPtr(pArray));
                } else if (Module1.mxIsComplex_proxy(m_pMXArray)) {
                    var pZero = Module1.mxCreateNumericMatrix_730_proxy(1ul, 1ul, Module1.mxGetClassID_proxy(m_pMXArray), 0);
                    this.Set(indices, false, new IntPtr(pZero));
                }
            }
        }
        /// <summary>
        /// Produces a dense M by N managed array holding either the real or the imaginary part. It
        /// is null for classes without a helper and for logical arrays, whose class ID is not among
        /// the handled cases.
        /// </summary>
        public unsafe Array ToArray([MarshalAs(UnmanagedType.U1)] bool real) {
            switch (Module1.mxGetClassID_proxy(m_pMXArray) - 6) {
            case 0:
                return Module1.ToDoubleArray(m_pMXArray, real);
            case 1:
                return Module1.ToSingleArray(m_pMXArray, real);
            case 2:
case 7:
                return null;
            case 3:
                return Module1.ToUInt8Array(m_pMXArray, real);
            case 4:
                return Module1.ToInt16Array(m_pMXArray, real);
            case 5:
                return null;
            case 6:
                return Module1.ToInt32Array(m_pMXArray, real);
            case 8:
                return Module1.ToInt64Array(m_pMXArray, real);
            default:
                return null;
            }
        }
    }
}

/// <summary>
/// Declares the native mxArray entry points and holds the typed element helpers that the public
/// class dispatches to. Every pointer passed here must refer to a live sparse array.
/// </summary>
internal static unsafe class Module1 {
    [DllImport("mclmcrrt")]
    internal static extern int mxGetClassID_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool mxIsLogical_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool mxIsComplex_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern mxArray_tag* mxCreateNumericMatrix_730_proxy(ulong m, ulong n, int classid, int complexity);
    [DllImport("mclmcrrt")]
    internal static extern void* mxGetData_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern void* mxGetImagData_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern void mxSetData_proxy(mxArray_tag* pa, void* data);
    [DllImport("mclmcrrt")]
    internal static extern void mxSetImagData_proxy(mxArray_tag* pa, void* data);
    [DllImport("mclmcrrt")]
    internal static extern void mxFree_proxy(void* ptr);
    [DllImport("mclmcrrt")]
    internal static extern ulong mxGetM_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern ulong mxGetN_proxy(mxArray_tag* pa);
    /// <summary>
    /// ir gives the row index of each stored entry, and jc gives, for each column c, where its
    /// entries start in ir and in the data buffers. The last value in jc is the count of stored
    /// entries.
    /// </summary>
    [DllImport("mclmcrrt")]
    internal static extern ulong* mxGetIr_730_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern ulong* mxGetJc_730_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern ulong mxGetNzmax_730_proxy(mxArray_tag* pa);
    [DllImport("mclmcrrt")]
    internal static extern void mxSetNzmax_730_proxy(mxArray_tag* pa, ulong nzmax);

    internal static void Assign(AssignmentHelper* left, AssignmentHelper* right) {
        *left = *right;
    }
    /// <summary>
    /// The temporary keeps the old left value, so it survives being overwritten and can be written
    /// to right.
    /// </summary>
    internal static void Swap(SwapHelper* left, SwapHelper* right) {
        SwapHelper temp = *left;
        *left = *right;
        *right = temp;
    }

    /// <summary>
    /// Each wrapper fixes T to the C# type its name implies. T sets the element stride used to
    /// index the data buffers, so the wrapper chosen must match the array's class.
    /// </summary>
    internal static mxArray_tag* GetDoubleElement(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<double>(pa, indices, realComponent); }
    internal static mxArray_tag* GetSingleElement(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<float>(pa, indices, realComponent); }
    internal static mxArray_tag* GetUInt8Element(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<byte>(pa, indices, realComponent); }
    internal static mxArray_tag* GetInt16Element(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<short>(pa, indices, realComponent); }
    internal static mxArray_tag* GetInt32Element(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<int>(pa, indices, realComponent); }
    internal static mxArray_tag* GetInt64Element(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<long>(pa, indices, realComponent); }
    internal static mxArray_tag* GetLogicalElement(mxArray_tag* pa, int[] indices, bool realComponent) { return GetElement<bool>(pa, indices, realComponent); }

    /// <summary>
    /// Like the getters, these only fix T. The value is copied from data as one T, with no
    /// conversion.
    /// </summary>
    internal static void SetDoubleElement(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<double>(pa, indices, realComponent, data); }
    internal static void SetSingleElement(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<float>(pa, indices, realComponent, data); }
    internal static void SetUInt8Element(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<byte>(pa, indices, realComponent, data); }
    internal static void SetInt16Element(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<short>(pa, indices, realComponent, data); }
    internal static void SetInt32Element(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<int>(pa, indices, realComponent, data); }
    internal static void SetInt64Element(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<long>(pa, indices, realComponent, data); }
    internal static void SetLogicalElement(mxArray_tag* pa, int[] indices, bool realComponent, void* data) { SetElement<bool>(pa, indices, realComponent, data); }

    /// <summary>
    /// The array returned is sized M by N from the native array, with one cell for each matrix
    /// position, stored or not.
    /// </summary>
    internal static double[,] ToDoubleArray(mxArray_tag* pa, bool real) { return ToArray<double>(pa, real); }
    internal static float[,] ToSingleArray(mxArray_tag* pa, bool real) { return ToArray<float>(pa, real); }
    internal static byte[,] ToUInt8Array(mxArray_tag* pa, bool real) { return ToArray<byte>(pa, real); }
    internal static short[,] ToInt16Array(mxArray_tag* pa, bool real) { return ToArray<short>(pa, real); }
    internal static int[,] ToInt32Array(mxArray_tag* pa, bool real) { return ToArray<int>(pa, real); }
    internal static long[,] ToInt64Array(mxArray_tag* pa, bool real) { return ToArray<long>(pa, real); }

    // Position of the element in ir and the data, in compressed columns; when it is not stored,
    // the one's complement of the position where it belongs. Indices are 1-based: (row, column) or linear.
    private static long Find(mxArray_tag* pa, int[] indices, out ulong row, out ulong column) {
        // A single index is linear in column-major order. With M = 3, index 5 gives row (5 - 1) %
        // 3 = 1 and column (5 - 1) / 3 = 1, both 0-based.
        if (indices.Length == 1) {
            ulong m = mxGetM_proxy(pa);
            row = (ulong)(indices[0] - 1) % m;
            column = (ulong)(indices[0] - 1) / m;
        } else {
            // Two indices are taken as row then column. Any further entries in the array are
            // ignored.
            row = (ulong)(indices[0] - 1);
            column = (ulong)(indices[1] - 1);
        }
        ulong* ir = mxGetIr_730_proxy(pa);
        ulong* jc = mxGetJc_730_proxy(pa);
        // Rows inside a column are kept in ascending order, so the scan stops at the first stored
        // row not below the target. For example, with jc = {0, 2, 3} and ir = {0, 2, 1}, looking
        // up row 1 in column 0 stops at k = 1, where ir holds 2.
        ulong k = jc[column];
        while (k < jc[column + 1] && ir[k] < row) {
            k++;
        }
        // In that example ir[1] is 2, not 1, so the result is ~1 = -2, which means "missing,
        // belongs at position 1". The one's complement keeps position 0 apart from a hit at 0,
        // because ~0 is -1.
        return k < jc[column + 1] && ir[k] == row ? (long)k : ~(long)k;
    }
    /// <summary>
    /// Returns a new 1x1 real array of the source's class. When the element is not stored, or the
    /// requested component has no buffer, the new array keeps its initial contents.
    /// </summary>
    private static mxArray_tag* GetElement<T>(mxArray_tag* pa, int[] indices, bool realComponent) where T : unmanaged {
        mxArray_tag* result = mxCreateNumericMatrix_730_proxy(1ul, 1ul, mxGetClassID_proxy(pa), 0);
        // For an imaginary read on a real array this pointer is null, and the check below then
        // leaves the result untouched.
        T* values = (T*)(realComponent ? mxGetData_proxy(pa) : mxGetImagData_proxy(pa));
        long k = Find(pa, indices, out _, out _);
        if (values != null && k >= 0) {
            *(T*)mxGetData_proxy(result) = values[k];
        }
        return result;
    }
    private static void SetElement<T>(mxArray_tag* pa, int[] indices, bool realComponent, void* data) where T : unmanaged {
        // A real array has no imaginary buffer, so an imaginary write is dropped before anything
        // is inserted. This keeps the structure unchanged.
        if (!realComponent && mxGetImagData_proxy(pa) == null) {
            return;
        }
        long found = Find(pa, indices, out ulong row, out ulong column);
        // From here on, k is the position of the entry, whether it was found or is about to be
        // inserted there.
        ulong k = (ulong)(found < 0 ? ~found : found);
        if (found < 0) {
            ulong n = mxGetN_proxy(pa);
            ulong* jc = mxGetJc_730_proxy(pa);
            // jc[n] is the total number of stored entries, which is also the first free slot after
            // the insertion shift.
            ulong stored = jc[n];
            // nzmax is raised by exactly one, and only when every slot is already in use.
            if (stored == mxGetNzmax_730_proxy(pa)) {
                mxSetNzmax_730_proxy(pa, stored + 1);
            }
            ulong* ir = mxGetIr_730_proxy(pa);
            T* re = (T*)mxGetData_proxy(pa);
            T* im = (T*)mxGetImagData_proxy(pa);
            // The shift runs from the end down to k, so each entry is moved before its slot is
            // overwritten. In the Find example, with 3 stored entries, slot 3 takes slot 2, slot 2
            // takes slot 1, and k = 1 is then free.
            for (ulong i = stored; i > k; i--) {
                ir[i] = ir[i - 1];
                re[i] = re[i - 1];
                if (im != null) {
                    im[i] = im[i - 1];
                }
            }
            // Both components of the new entry start at default(T). The component that is not
            // being written then reads as zero rather than as the shifted neighbour.
            ir[k] = row;
            re[k] = default(T);
            if (im != null) {
                im[k] = default(T);
            }
            // Every later column now starts one entry further on. In the example, jc goes from {0,
            // 2, 3} to {0, 3, 4}, and column 0 owns entries 0 to 2.
            for (ulong c = column + 1; c <= n; c++) {
                jc[c]++;
            }
        }
        // The buffer is fetched again for the requested component, and k now names a stored entry
        // in it. A zero value is still written and kept as a stored entry. Nothing is ever
        // removed.
        T* values = (T*)(realComponent ? mxGetData_proxy(pa) : mxGetImagData_proxy(pa));
        // Exactly one T is copied from data, whatever the size of the source array.
        values[k] = *(T*)data;
    }
    private static T[,] ToArray<T>(mxArray_tag* pa, bool real) where T : unmanaged {
        ulong n = mxGetN_proxy(pa);
        // The managed array starts at default(T) everywhere, so positions with no stored entry
        // stay zero.
        T[,] result = new T[mxGetM_proxy(pa), n];
        T* values = (T*)(real ? mxGetData_proxy(pa) : mxGetImagData_proxy(pa));
        // Asking for the imaginary part of a real array gives the all-zero M by N array, not null.
        if (values == null) {
            return result;
        }
        ulong* ir = mxGetIr_730_proxy(pa);
        ulong* jc = mxGetJc_730_proxy(pa);
        // Column c owns entries jc[c] up to, but not including, jc[c + 1], and ir[k] gives each
        // entry's 0-based row. With jc = {0, 2, 3} and ir = {0, 2, 1}, cells (0,0), (2,0) and
        // (1,1) are filled.
        for (ulong c = 0; c < n; c++) {
            for (ulong k = jc[c]; k < jc[c + 1]; k++) {
                result[ir[k], c] = values[k];
            }
        }
        return result;
    }
}
