// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject) and for the game's Android
// activity (com.unity3d.player.UnityPlayer.currentActivity). Every call is printed as
// `android: METHOD ARGS`. Billing answers unpaid: internalBilling completes no purchase and credits
// nothing. Ads show nothing. Server time is this machine's clock. The daily-bonus bookkeeping, which
// lives on the Android side, is kept for the run.
using System;
using System.Linq;

namespace UnityEngine {

	public class AndroidJavaObject {
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
		}

		public void Call(string methodName, params object[] args) {
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			object result = Invoke(methodName, args);
			return result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T));
		}

		public T GetStatic<T>(string fieldName) {
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Activity.current;
			return default(T);
		}

		protected virtual object Invoke(string methodName, object[] args) {
			Console.WriteLine(("android: " + methodName + " " + string.Join(" ", args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)))).TrimEnd());
			return null;
		}

	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}

	/// <summary>The game's activity as the Android side would answer it.</summary>
	class Activity : AndroidJavaObject {
		internal static readonly Activity current = new Activity();
		int bonusDays;
		DateTime lastBonus = DateTime.MinValue;

		Activity() : base("com.unity3d.player.UnityPlayerActivity") {}

		protected override object Invoke(string methodName, object[] args) {
			base.Invoke(methodName, args);
			switch (methodName) {
			case "internalIsAdFree":
			case "internalIsFullScreenSmallShowing":
			case "internalIsFullScreenSmallReady":
				return false;
			case "internalShowFullScreenTimes":
				return 0;
			case "internalGetServerTime":
				return DateTimeOffset.Now.ToUnixTimeMilliseconds();
			case "internalGetBonusDayCount":
				return lastBonus == DateTime.Today ? -1 : bonusDays % 7;
			case "internalGetBonusAlreadyGet":
				return (bonusDays - 1) % 7;
			case "internalSetBonusDay":
				if (lastBonus != DateTime.Today) {
					lastBonus = DateTime.Today;
					bonusDays++;
				}
				return null;
			case "getModel":
				return SystemInfo.deviceModel;
			case "getCpuType":
				return "arm64-v8a";
			}
			return null;
		}
	}
}
