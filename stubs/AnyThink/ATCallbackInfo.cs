// Stand-in for the AnyThink ad SDK's AnyThinkAds.Api.ATCallbackInfo: the details passed with a
// callback; nothing reads them here.
namespace AnyThinkAds.Api
{
    public class ATCallbackInfo
    {
    }
}
