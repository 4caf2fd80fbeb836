/// <summary>
/// Holds two compile-time string constants named for activation user data.
/// </summary>
public sealed class ActivationData
{
  public const string userInfo = "YOUR_ACTIVATION_USER_INFO";
  public const string userSignature = "YOUR_ACTIVATION_USER_SIGNATURE";
}
