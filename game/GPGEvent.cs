/// <summary>
/// Plain data holder for one event: id, name, description, image URL, visibility and count.
/// </summary>
public class GPGEvent
{
	public long count;

	public string eventDescription;

	public string eventId;

	public string imageUrl;

	public string name;

	public bool visible;
}
