/// <summary>
/// Bit arrays: bit no is bit no%8 of byte no/8.
/// </summary>
public static class RenterixMain
{
	public static void SetBitArray( byte[] bits, int no )
	{
		bits[no / 8] |= (byte)(1 << (no % 8));
	}

	public static bool GetBitArray( byte[] bits, int no )
	{
		return (bits[no / 8] & (1 << (no % 8))) != 0;
	}
}
