using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : TestGame
{
	[Fact]
	public void NewFileWritesASlotThatLoadReadsBack()
	{
		Directory.CreateDirectory(DataPath + "/Save");
		Assert.True(SaveData.NewFile(4, Defines.DIFFICULTY_NORMAL));   // a slot with no file yet
		Assert.False(SaveData.Load(3));   // a missing slot reads as empty, as the title's slot list does

		SaveData.iMoney = 500;
		Assert.True(SaveData.NewFile(3, Defines.DIFFICULTY_EASY));
		Assert.True(File.Exists(DataPath + "/Save/Save03.dat"));

		SaveData.iDifficulty = 2;
		SaveData.iLevelNumber = 0;
		Assert.True(SaveData.Load(3));
		Assert.Equal(Defines.DIFFICULTY_EASY, SaveData.iDifficulty);
		Assert.Equal(Defines.LEVEL_ACT_1, SaveData.iLevelNumber);
		Assert.Equal(0, SaveData.iMoney);
	}
}
