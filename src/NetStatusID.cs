/// <summary>
/// Status codes that NetworkManager passes to request callbacks.
/// </summary>
public class NetStatusID {
	public const int SUCCESS = 0;
	public const int CONNECT = 1;
	public const int TIME_OUT = 2;

	public NetStatusID() {
	}
}
