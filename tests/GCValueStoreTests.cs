using CC;
using Xunit;

public class GCValueStoreTests
{
	[Fact]
	public void MissingKeysReadZeroAndIntAndLongAreApart()
	{
		GC.current = new SaveData();
		Assert.Equal(0, GC.GetInt(ValueKey.eUserRebirthExp));
		Assert.Equal(0, GC.GetLong(ValueKey.eUserRebirthExp));
		Assert.Equal(0f, GC.GetFloat(ValueKey.eUserRebirthExp));
		Assert.False(GC.GetBool(ValueKey.eReview));

		GC.SetInt(ValueKey.eUserRebirthExp, 5);
		GC.AddLong(ValueKey.eUserRebirthExp, 7);
		Assert.Equal(5, GC.GetInt(ValueKey.eUserRebirthExp));
		Assert.Equal(7, GC.GetLong(ValueKey.eUserRebirthExp));
	}

	[Fact]
	public void ValuesSetAreInTheSaveData()
	{
		GC.current = new SaveData();
		GC.SetBool(ValueKey.eReview, true);
		GC.AddFloat(ValueKey.eTrapDamage, 0.25f);
		GC.nGold = 120;
		GC.nDay = 4;
		Assert.Equal(1, GC.current.dictIntValues[ValueKey.eReview]);
		Assert.Equal(0.25f, GC.current.dictFloatValues[ValueKey.eTrapDamage]);
		Assert.Equal(120, GC.current.dictLongValues[ValueKey.eGold]);
		Assert.Equal(4, (int)GC.current.nDay);
		Assert.Equal(GC.nDay, (int)GC.nRefDay);
		Assert.Equal(1, GC.AddLong(ValueKey.eMonsterUID));
		Assert.Equal(2, GC.AddLong(ValueKey.eMonsterUID));
	}
}
