/// <summary>
/// GLink config.
/// </summary>
static class GLinkConfig {
    /// <summary>
    /// Const values are inlined into callers at compile time, so changing them needs a rebuild.
    /// </summary>
    public const string NaverLoginClientId = "YOUR_NAVER_LOGIN_CLIENT_ID";
    public const string NaverLoginClientSecret = "YOUR_NAVER_LOGIN_CLIENT_SECRET";
    public const int CafeId = 0;
}
