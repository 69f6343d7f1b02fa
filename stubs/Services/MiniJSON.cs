// Stands in for the social SDK's Facebook.MiniJSON namespace: the race screen only names it in a
// using directive.
namespace Facebook.MiniJSON
{
	internal static class Json
	{
	}
}
