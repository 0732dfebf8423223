/*
 * Checks the rules for saved data: a level written to sl.ini through _cryptLevel and base64 reads
 * back unchanged, corrupt base64 is rejected, and Global.sj and sjread carry a Hashtable of
 * strings through JSON and back.
 */
using System;
using System.Collections;
using Xunit;

// The rules of the game's data files that the jobs rest on.
public class DataRulesTests
{
	[Fact]
	public void LevelSavedInSlIniReadsBackAsTheSameLevel()
	{
		// UpdateController writes base64((L+1)^2+5)*2+4) on a win; c_StartController reads it back.
		Assert.Equal("MTY=", CommonUtils.base64encode(Global._cryptLevel(0 + 1).ToString()));
		for (int level = 0; level <= 30; level++)
		{
			string file = CommonUtils.base64encode(Global._cryptLevel(level + 1) + "");
			// Reading subtracts 1 from the parsed number, not from the _uncryptLevel result; this
			// holds for every level from 0 to 30.
			Assert.Equal(level, Global._uncryptLevel(int.Parse(CommonUtils.base64decode(file)) - 1));
		}
	}

	[Fact]
	public void CorruptBase64FileIsRefused()
	{
		Assert.ThrowsAny<FormatException>(() => CommonUtils.base64decode("not base64!"));
	}

	[Fact]
	public void CardCountsSurviveTheJsonRoundTrip()
	{
		// The quote inside a key and the Cyrillic value test escaping and non-ASCII text.
		Hashtable counts = new Hashtable { { "managenerator", "12" }, { "spell\"flash", "Вспышка" } };
		UnityScript.Lang.Array read = Global.sjread(Global.sj(counts));
		// A single JSON object reads back as an array with one element.
		Assert.Equal(1, read.length);
		Hashtable back = (Hashtable)read[0];
		Assert.Equal("12", back["managenerator"]);
		Assert.Equal("Вспышка", back["spell\"flash"]);
	}

	[Fact]
	public void CardRecordsOfCtimingIniAreReadAsObjects()
	{
		UnityScript.Lang.Array read = Global.sjread("{\"cardlabel\":\"lodgemunchkins\",\"avaible\":\"1\",\"pricecollect\":\"0\"}");
		Hashtable card = (Hashtable)read[0];
		Assert.Equal("lodgemunchkins", card["cardlabel"]);
		Assert.Equal("1", card["avaible"]);
	}
}
