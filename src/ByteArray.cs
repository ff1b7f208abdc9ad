/*
 * Collects bytes written one at a time into an in-memory stream and returns them as a new array.
 */
using System.IO;

public class ByteArray {

	
	
	private MemoryStream stream;
	private BinaryWriter writer;
	public ByteArray ()
	{
		this.stream = new MemoryStream ();
		this.writer = new BinaryWriter (this.stream);
	}
	
	public void writeByte (byte value)
	{
		this.writer.Write (value);
	}
	
	public byte[] GetAllBytes ()
	{
		byte[] bytes = new byte[this.stream.Length];
		// Reads from the start. Afterwards the position is back at the end, so later writeByte
		// calls still append.
		this.stream.Position = 0L;
		this.stream.Read (bytes, 0, bytes.Length);
		return bytes;
	}
	
	

}
