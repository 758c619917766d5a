using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds a number so that its plain value is never in memory: the value's bits are kept XOR-ed
/// with a key drawn for each assignment. Converts implicitly from and to T, so it is assigned and
/// read like the plain number (arithmetic and comparisons go through the conversion to T).
/// The default value (key 0, bits 0) reads as 0. T: int, float, byte, short, long.
/// </summary>
public struct YMEncryptVar<T> where T : unmanaged {
    private long                _Key;
    private long                _EncryptValue;

    public YMEncryptVar(T Value) {
        _Key            = Random.Shared.NextInt64();
        _EncryptValue   = ToBits(Value) ^ _Key;
    }

    public static implicit operator YMEncryptVar<T>(T Value) {
        return new YMEncryptVar<T>(Value);
    }

    public static implicit operator T(YMEncryptVar<T> Var) {
        return FromBits(Var._EncryptValue ^ Var._Key);
    }

    public override string ToString() {
        return ((T)this).ToString();
    }

    private static long ToBits(T Value) {
        long Bits = 0;
        Unsafe.As<long, T>(ref Bits) = Value;
        return Bits;
    }

    private static T FromBits(long Bits) {
        return Unsafe.As<long, T>(ref Bits);
    }
}
