/*
 * A nullable value with public fields, read directly. The default value has HasValue false.
 */
using System;

public struct FastNullable<T> where T : struct {
    public bool HasValue;
    public T Value;
    public FastNullable(T v) {
        HasValue = true;
        Value = v;
    }
    public FastNullable(Nullable<T> v) {
        HasValue = v.HasValue;
        Value = v.GetValueOrDefault();
    }
    public FastNullable(FastNullable<T> v) {
        HasValue = v.HasValue;
        Value = v.Value;
    }
}
