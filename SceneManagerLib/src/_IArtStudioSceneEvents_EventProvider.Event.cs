/*
 * Routes the explicit OnLayerSelected event accessors to the provider's add_ and remove_ methods,
 * and holds the teardown of the connection point under a lock on the provider.
 */
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
#pragma warning disable
	internal sealed partial class _IArtStudioSceneEvents_EventProvider
	{
		event _IArtStudioSceneEvents_OnLayerSelectedEventHandler _IArtStudioSceneEvents_Event.OnLayerSelected
		{
			add { add_OnLayerSelected(value); }
			remove { remove_OnLayerSelected(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				// A second call finds the point already null and returns, so the sinks are
				// unadvised and the point is released only once.
				if (m_ConnectionPoint == null)
					return;
				foreach (_IArtStudioSceneEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
