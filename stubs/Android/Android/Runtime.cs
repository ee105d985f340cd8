// Stand-in for Mono.Android's Android.Runtime: the interface of Java peers and the handle ownership of a peer's
// constructor; ResourceDesignerAttribute names the app's generated Resource class (see Resources).
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName)
		{
			FullName = fullName;
		}

		public string FullName { get; private set; }

		public bool IsApplication { get; set; }
	}
}
