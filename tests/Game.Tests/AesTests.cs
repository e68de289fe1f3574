/*
 * Checks that AESEncrypt and AESDecrypt round-trip a reply-shaped JSON with non-ASCII text under
 * one key, and that decrypting a reply that is not Base64 yields an empty string.
 */
using Xunit;

public class AesTests
{
    const string Key = "0123456789abcdef";

    [Fact]
    public void RoundTripsThroughTheWireEncryption()
    {
        string json = "{\"msg\":\"ok\",\"code\":200,\"data\":{\"guid\":\"玩家\"}}";
        string wire = AES.AESEncrypt(json, Key);
        Assert.NotEqual(json, wire);
        Assert.Equal(json, AES.AESDecrypt(wire, Key));
    }

    [Fact]
    public void AReplyThatIsNotBase64GivesAnEmptyString()
    {
        Assert.Equal("", AES.AESDecrypt("<html>502 Bad Gateway</html>", Key));
    }
}
