/*
 * Implements _IArtStudioSceneEvents by forwarding each OnLayerSelected index to the stored
 * delegate, and does nothing when that delegate is null.
 */
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IArtStudioSceneEvents_SinkHelper : _IArtStudioSceneEvents
	{
		/// <summary>
		/// Starts at zero; nothing in this class changes it afterwards.
		/// </summary>
		public int m_dwCookie;

		public _IArtStudioSceneEvents_OnLayerSelectedEventHandler m_OnLayerSelectedDelegate;



		public void OnLayerSelected(int SelectedLayerIndex)
		{
			if (m_OnLayerSelectedDelegate != null)
			{
				m_OnLayerSelectedDelegate(SelectedLayerIndex);
				return;
			}
		}

		internal _IArtStudioSceneEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnLayerSelectedDelegate = null;
		}
	}

}
