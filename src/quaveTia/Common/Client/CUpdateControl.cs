/*
 * Counts nested BeginUpdate and EndUpdate calls. IsUpdating is true while the count is above zero,
 * EndUpdate never drops it below zero, and EndAllUpdate resets it at once.
 */
namespace quaveTia.Common.Client
{
    public class CUpdateControl
    {
        private int m_RefUpdate = 0;

        public void BeginUpdate()
        {
            m_RefUpdate++;
        }

        public void EndUpdate()
        {
            m_RefUpdate--;

            if (m_RefUpdate < 0)
            {
                m_RefUpdate = 0;
            }
        }

        public void EndAllUpdate()
        {
            m_RefUpdate = 0;
        }

        public bool IsUpdating
        {
            get
            {
                return m_RefUpdate > 0;
            }
        }
    }
}
