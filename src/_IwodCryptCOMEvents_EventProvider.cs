#pragma warning disable 0465 // Finalize is a plain method here, called by Dispose
using System.Runtime.InteropServices;

namespace SolnoVia
{
	internal sealed partial class _IwodCryptCOMEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every helper still subscribed and releases the connection point, so that
		/// nothing stays advised. A plain method: Dispose calls it.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IwodCryptCOMEvents_SinkHelper helper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}
}
