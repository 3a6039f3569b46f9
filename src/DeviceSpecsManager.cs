/*
 * Collects coarse hardware details and frame-rate extremes and sends them as analytics events. On
 * Awake it logs the OS string and a dictionary of bucketed memory, core count, multithreaded
 * rendering and clock speed, then schedules a repeating FPS report. Every frame feeds a running
 * average, and the periodic averages update the minimum and maximum that the report sends.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalvevex.Common;

namespace Zalvevex {
	public class DeviceSpecsManager : Manager<DeviceSpecsManager> {
		protected Dictionary <string, System.Object> _deviceSpecs;
		protected float _elapsedTime;
		protected float _accum;
		protected int _frames;
		/// <summary>
		/// Starts at float.MaxValue so the first averaged sample always becomes the minimum, just
		/// as the maximum starts at zero.
		/// </summary>
		protected float _minFps = float.MaxValue;
		protected float _maxFps;

		[SerializeField] protected float _fpsUpdateInterval = 0.5f;
		[SerializeField] protected float _fpsSendInterval = 10.0f;


		protected override void Awake() {
			
			base.Awake();

			_deviceSpecs = new Dictionary<string, System.Object>();

			ReportDetailedInfo();

		}

		void Update() {
			_elapsedTime += Time.deltaTime;
			// Per-frame rates use unscaled time, while the flush interval is measured with scaled
			// deltaTime.
			_accum += 1.0f / Time.unscaledDeltaTime;
			_frames ++;

			if(_elapsedTime >= _fpsUpdateInterval) {
				float currentAvarage = _accum / _frames;
				_elapsedTime = 0f;
				_accum = 0f;
				_frames = 0;

				// Min and max are never reset, so each report carries the extremes since startup,
				// not since the previous report.
				_minFps = Mathf.Min(currentAvarage, _minFps);
				_maxFps = Mathf.Max(currentAvarage, _maxFps);
			}

		}

		protected void ReportDetailedInfo() {

			Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.LogEvent (Zalvevex.Common.CommonEvents.OS_VERSION, "deviceSystem", SystemInfo.operatingSystem);

			_deviceSpecs ["graphicsMemory"] = MemoryTier(SystemInfo.graphicsMemorySize);
			_deviceSpecs ["systemMemory"] = MemoryTier (SystemInfo.systemMemorySize);
			_deviceSpecs["proccesorCount"] = ProcessorCount(SystemInfo.processorCount);
			_deviceSpecs["multiThreadRender"] = SystemInfo.graphicsMultiThreaded.ToString();
			_deviceSpecs["processorFrequency"] = ProcessorFrequency(SystemInfo.processorFrequency);

			Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.LogEvent (Zalvevex.Common.CommonEvents.DEVICE_SPECS, _deviceSpecs);

			// The method is named by a string, so renaming ReportFPS would silently stop the
			// reports. The first report comes after one full interval.
			InvokeRepeating ("ReportFPS", _fpsSendInterval, _fpsSendInterval);

		}

		protected void ReportFPS() {

			Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.LogEvent(Zalvevex.Common.CommonEvents.FPS,
				new Dictionary <string, System.Object>() {
					{ "min", _minFps},
					{"max", _maxFps}
				});

		}

		/// <summary>
		/// Buckets a size in megabytes, as SystemInfo reports it. For example, 3072 gives "&gt;
		/// 2048" and 512 gives " &lt;= 512".
		/// </summary>
		protected string MemoryTier(int memory) {
			
			string result = "none";

			if (memory <= 256) {
				result = "<256";
			} else if (memory > 256 && memory <= 512) {
				result = " <= 512";
			} else if (memory > 512 && memory <= 1024) {
				result = "<= 1024";
			} else if (memory > 1024 && memory <= 2048) {
				result = "<= 2048";
			} else if (memory > 2048) {
				result = "> 2048";
			}
			return result;
		}

		/// <summary>
		/// Zero or negative counts match no branch and return none.
		/// </summary>
		protected string ProcessorCount(int cores) {

			string result = "none";

			if (cores == 1) {
				result = "1";
			} else if (cores == 2) {
				result = "2";
			} else if (cores == 3) {
				result = "3";
			} else if (cores == 4) {
				result = "4";
			}  else if (cores >= 5) {
				result = ">= 5";
			} 
			return result;
		}

		/// <summary>
		/// Frequency is in MHz. For example, 1800 falls in the "&lt;= 2000" bucket.
		/// </summary>
		protected string ProcessorFrequency(int freq) {
			
			string result = "none";

			if (freq <= 1000) {
				result = "<= 1000";
			} else if (freq > 1000 && freq <= 1500) {
				result = "<= 1500";
			} else if (freq > 1500 && freq <= 2000) {
				result = "<= 2000";
			} else if (freq > 2000 && freq <= 2500) {
				result = "<= 2500";
			} else if (freq > 2500) {
				result = "> 2500";
			}
			return result;
		}
	}
}
