/// <summary>
/// Turns point totals into text with thousands separators, shortening large values by dividing them
/// down to a unit suffix. N0 returns the number and suffix together. N0_Num and N0_Unit return the
/// two halves separately and use the same cut-offs. N2 uses a shorter scheme with up to two
/// decimals. Integer division truncates, so 5,999,999,999 becomes 5,999,999K in N0.
/// </summary>
public class PointFormatter{
    private const int K = 1000;
    private const int M = K * 1000;
    private const long B = M * 1000;
    private const long T = B * 1000;

    public static string N0(ulong pt)
    {
        // Below one billion the full value is shown, so the number before K always has at least
        // seven digits.
        if (pt < B) return pt.ToString("N0");
		if (pt < T) {
			pt /= K;
			return pt.ToString ("N0") + "K";
		}
		if (pt < T * K) {
			pt /= M;
			return pt.ToString ("N0") + "M";
		}
		if (pt < T * M) {
			pt /= B;
			return pt.ToString ("N0") + "B";
		}
		pt /= T;
		return pt.ToString ("N0") + "T";
	}

	public static string N0_Num(ulong pt)
	{
		if (pt < B) return pt.ToString ("N0");
		if (pt < T) {
			pt /= K;
			return pt.ToString ("N0");
		}
		if (pt < T * K) {
			pt /= M;
			return pt.ToString ("N0");
		}
		if (pt < T * M) {
			pt /= B;
			return pt.ToString ("N0");
		}
		pt /= T;
		return pt.ToString ("N0");
	}

	public static string N0_Unit(ulong pt)
	{
		if (pt < B) return string.Empty;
		if (pt < T) {
			pt /= K;
			return "K";
		}
		if (pt < T * K) {
			pt /= M;
			return "M";
		}
		if (pt < T * M) {
			pt /= B;
			return "B";
		}
		pt /= T;
		return "T";
	}


	/// <summary>
	/// Gives about three significant digits per unit: 1234 gives 1.23K, 12345 gives 12.3K, 123456
	/// gives 123K, and 100 billion or more gives whole billions.
	/// </summary>
	public static string N2(ulong pt)
	{
		if(pt < 1000) return pt.ToString();
		if (pt < 10000) return ((float)pt / K).ToString ("#.00") + "K";
		if (pt < 100000) return ((float)pt /K ).ToString ("##.0") + "K";
		if (pt < 1000000) {
			pt /= K;
			return pt.ToString() + "K";
		}
		if (pt < 10000000) return ((float)pt / M).ToString ("#.00") + "M";
		if (pt < 100000000) return ((float)pt /M ).ToString ("##.0") + "M";
		if (pt < 1000000000) {
			pt /=M;
			return pt.ToString() + "M";
		}
		if (pt < 10000000000) return ((float)pt / B).ToString ("#.00") + "B";
		if (pt < 100000000000) return ((float)pt /B ).ToString ("##.0") + "B";
		pt /= B;
		return pt.ToString() + "B";
	}
}
