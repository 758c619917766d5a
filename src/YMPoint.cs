/// <summary>
/// A tile position on the map: x is the column, y the row. A value type, so copies are
/// independent and a declared local can be filled field by field.
/// </summary>
public struct YMPoint {
    public int          x;
    public int          y;

    public YMPoint(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public static bool operator ==(YMPoint A, YMPoint B) {
        return A.x == B.x && A.y == B.y;
    }

    public static bool operator !=(YMPoint A, YMPoint B) {
        return !(A == B);
    }

    public override bool Equals(object Other) {
        return Other is YMPoint && this == (YMPoint)Other;
    }

    public override int GetHashCode() {
        return (x * 397) ^ y;
    }
}
