namespace ValvaTo.Services;

/// <summary>
/// 登录Service
/// </summary>
class EvritraLoginService
{
}
