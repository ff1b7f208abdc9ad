/// <summary>
/// A symmetric text cipher: Decrypt with the same key gives back the text Encrypt was given.
/// </summary>
public interface iTEA
{
    string Encrypt(string Data, string Key);
    string Decrypt(string Data, string Key);
}
