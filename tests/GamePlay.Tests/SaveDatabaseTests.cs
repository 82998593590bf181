using System.Collections.Generic;
using QuavoLin.DataBase;
using Xunit;

public class SaveDatabaseTests
{
	[Fact]
	public void AValueWrittenIsReadBackAfterTheDatabaseIsOpenedAgain()
	{
		DatabaseManager db = DatabaseManager.Instance;
		db.OpenDB();
		db.SetValueBySerialize("customize", new Dictionary<string, object> { { "finishOpenCG", true } });
		db.CloseDB();

		db.OpenDB();
		Dictionary<string, object> row = db.GetValueByDeserialize<Dictionary<string, object>>("customize");

		Assert.True((bool)row["finishOpenCG"]);
	}
}
