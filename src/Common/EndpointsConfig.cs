/*
 * Holds, as a serialized asset, the A/B server base address with its upload and download paths and
 * the game server address; each endpoint property joins the base and its path on every read.
 */
using System.IO;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Stores endpoints from abserver and upload/download URLs for abconfigs
	/// </summary>
	public class EndpointsConfig : ScriptableObject
	{
		[SerializeField] protected string _abServerAddress;
		[SerializeField] protected string _abServerUpload;
		[SerializeField] protected string _abServerDownload;
		[SerializeField] protected string _gameServerAddress;

		/// <summary>
		/// Path.Combine returns only the second part when that part is rooted, for example when it
		/// starts with a slash.
		/// </summary>
		public string AbServerUploadConfigEndpoint{
			get{return Path.Combine(_abServerAddress, _abServerUpload);}
		}
		public string AbServerDownloadConfigEndpoint{
			get{return Path.Combine(_abServerAddress, _abServerDownload);}
		}
		public string GameServerAddress{
			get{return _gameServerAddress;}
		}
	}
}
