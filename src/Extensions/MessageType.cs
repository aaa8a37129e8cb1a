/*
 * Five message kinds, from Error through Debug, in one enum.
 */
namespace Extensions
{
	public enum MessageType { Error, Warning, Message, Success, Debug }
}
