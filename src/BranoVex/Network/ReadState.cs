namespace BranoVex.Network {

	/// <summary>
	/// Where a ReadStateObject stands: Start expects a new packet (its size first), Continue waits
	/// for the rest of a packet whose size is known.
	/// </summary>
	public enum ReadState {
		Start,
		Continue
	}
}
