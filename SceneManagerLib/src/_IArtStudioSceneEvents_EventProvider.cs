/*
 * Bridges a COM connection point to .NET delegates for the OnLayerSelected event. Each added
 * handler gets its own sink helper, advised on the connection point, and the returned cookie is
 * kept so removal can unadvise it. The connection point is looked up lazily on the first add and
 * released once the last sink is removed, so a later add looks it up again. Add and remove both
 * lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
#pragma warning disable
	internal sealed partial class _IArtStudioSceneEvents_EventProvider : _IArtStudioSceneEvents_Event, IDisposable
	{
		#region Private Members
		IConnectionPointContainer ConnectionPointContainer;
		ArrayList m_aEventSinkHelpers;
		IConnectionPoint m_ConnectionPoint;
		#endregion

		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			// Interface ID of the event interface whose connection point is requested from the
			// container.
			Guid tmpIId = new Guid(0x8FD45343, 0x935A, 0x4761, 0xa4, 0x71, 0x65, 0x56, 0x72, 0x74, 0xc2, 0x5b);
			ConnectionPointContainer.FindConnectionPoint(ref tmpIId, out tmpConnectionPoint);
			m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_OnLayerSelected(_IArtStudioSceneEvents_OnLayerSelectedEventHandler eventHandler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				_IArtStudioSceneEvents_SinkHelper tmpSinkHelper = new _IArtStudioSceneEvents_SinkHelper();
				int tmpCookie;
				// The cookie returned here is the only handle Unadvise accepts later.
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnLayerSelectedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}

		public void remove_OnLayerSelected(_IArtStudioSceneEvents_OnLayerSelectedEventHandler eventHandler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_IArtStudioSceneEvents_SinkHelper tmpEventSinkHelper = (_IArtStudioSceneEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Only the first matching sink is removed, so a handler added twice needs
						// two removals.
						if (tmpEventSinkHelper.m_OnLayerSelectedDelegate != null && tmpEventSinkHelper.m_OnLayerSelectedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
							// cnt was read before RemoveAt, so 1 means the list is now empty.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public _IArtStudioSceneEvents_EventProvider(object connectionPointContainer)
		{
			ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
