/*
 * Exception type raised by outCsv with a message when the data file cannot be read, keeping the
 * database error as its inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace ADFolder
{
	[Serializable]
	public class MyException : System.Exception
	{
		public MyException()
			: base() { }
		public MyException(string str)
			: base(str) { }
		public MyException(string str, Exception ex)
			: base(str, ex) { }
		protected MyException(SerializationInfo si, StreamingContext sc)
			: base(si, sc) { }
	}
}
