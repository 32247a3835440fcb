/*
 * A pair of integer coordinates, used both for tiles on the map and for node indexes in
 * AstarManager's grid. Two points with the same X and Y are equal, so a List<Point> finds and
 * removes them by value.
 */
public struct Point {
	public int X;
	public int Y;

	public Point(int x, int y) {
		X = x;
		Y = y;
	}

	public override bool Equals(object obj) {
		return obj is Point && this == (Point)obj;
	}

	public override int GetHashCode() {
		return X * 31 + Y;
	}

	public static bool operator ==(Point a, Point b) {
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(Point a, Point b) {
		return !(a == b);
	}
}
