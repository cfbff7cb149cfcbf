/*
 * Checks Sequence in three ways: how its counter rewrites the last run of digits for label index
 * k, how text file mode hands out lines, and that a serialized sequence keeps its settings.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	public class SequenceTests
	{
		[Theory]
		[InlineData("AB0098CD", 1, 1, 1, "AB0098CD")]
		[InlineData("AB0098CD", 3, 1, 1, "AB0100CD")]
		[InlineData("AB0098CD", 3, 5, 1, "AB0108CD")]
		[InlineData("AB0098CD", 5, 1, 2, "AB0100CD")]
		[InlineData("X1Y22Z", 2, 1, 1, "X1Y23Z")]
		[InlineData("ABC", 2, 1, 1, "ABC1")]
		public void CounterCountsTheLastDigitRun(string data, int index, int increment, int sameValue, string code)
		{
			Sequence s = new Sequence(data);
			s.counter.increment = increment;
			s.counter.sameValue = sameValue;
			// Index 1 gives the start value, and each step adds increment once per sameValue
			// indices: 98 + (3 - 1) * 5 = 108, and with sameValue 2, index 5 gives 98 + (4 / 2) *
			// 1 = 100.
			Assert.Equal(code, s.getNextCode(index));
		}

		[Fact]
		public void TextFileGivesLinesFromTheOffset()
		{
			string path = Path.GetTempFileName();
			File.WriteAllLines(path, new[] { "a", "b", "c" });
			Sequence s = new Sequence("1");
			s.mode = counterMode.textfileData;
			s.textFile.path = path;
			s.textFile.start = 1;
			Assert.Equal(3, s.countData());
			Assert.Equal(3, s.textFile.count);
			// With start 1, index 1 is the second line; index 3 falls past the end and yields
			// null.
			Assert.Equal(new[] { "b", "c", null }, new[] { s.getNextCode(1), s.getNextCode(2), s.getNextCode(3) });
			File.Delete(path);
			Assert.Null(s.getNextCode(1));
			Assert.Equal(0, s.countData());
		}

		[Fact]
		public void SurvivesSaving()
		{
			Sequence s = new Sequence("N7");
			s.counter.increment = 3;
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, s);
			ms.Position = 0;
			// Index 2 adds increment 3 once, so N7 becomes N10, widening the digits.
			Assert.Equal("N10", ((Sequence)new BinaryFormatter().Deserialize(ms)).getNextCode(2));
		}
	}
}
