namespace SBO.QuariFen.View
{
	/// <summary>
	/// Kinds of content to display: a URL, embedded YouTube videos, or raw HTML.
	/// </summary>
	public enum ContentType
	{
		Url, 
		EmbeddedYouTubeVideoSmall,
		EmbeddedYouTubeVideoMedium,
		RawHtml,
		EmbeddedHelpSidebarYouTubeVideo
	}
}
