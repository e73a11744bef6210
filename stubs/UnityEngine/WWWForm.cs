// Stand-in for Unity's WWWForm: a multipart form.
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	public class WWWForm
	{
		internal MultipartFormDataContent content = new MultipartFormDataContent();

		public void AddField(string fieldName, string value)
		{
			content.Add(new StringContent(value), fieldName);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			var data = new ByteArrayContent(contents);
			// Unity's WWWForm falls back to application/octet-stream for a null mimeType, but here
			// a null mimeType throws.
			data.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
			content.Add(data, fieldName, fileName);
		}
	}
}
