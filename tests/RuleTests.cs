using Xunit;

// Rules the jobs rest on, through the game's own code.
public class RuleTests
{
	[Fact]
	public void SaveEncryptionRoundTrips()
	{
		string save = "{\"id\":\"player\",\"coin\":1234,\"name\":\"한글\"}";
		string sealedText = Protocol.Encrypt(save);
		Assert.NotEqual(save, sealedText);
		Assert.Equal(save, Protocol.Decrypt(sealedText));
	}
}
