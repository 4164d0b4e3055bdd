// Stand-in for the Facebook SDK's HttpMethod: the verb of a graph API call.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
