/*
 * Pairs one CPartPersistentStream with a string copy of its XML held in Data. WritePart serializes
 * a part into Data, and ReadPart parses Data back into a part. LoadFromFile loads the file into
 * the stream and copies its XML into Data. SaveToFile saves whatever document the stream last
 * held.
 */
using System.Collections.Generic;
namespace Albelia.PartPlatform.Common.PartModel
{
    public class CPartStream
    {
        private CPartPersistentStream m_Stream;
        private string m_strData = string.Empty;

        public CPartStream()
        {
            m_Stream = new CPartPersistentStream();
        }

        public IPartPersistentStream Stream
        {
            get
            {
                return m_Stream;
            }
        }

        public string Data
        {
            get { return m_strData; }
            set { m_strData = value; }
        }

        public IPart ReadPart(IPart APart, IPartDefineQuery APartDefineQuery, List<IPartPersistent> AReferenceList)
        {
          APart=  this.ReadPart(APart, APartDefineQuery, null, AReferenceList);
          return APart;
        }
        /// <summary>
        /// An empty Data returns APart unchanged. When APart is null, the part is created from the
        /// root class name, and null is returned if that fails. The part's existing elements and
        /// AReferenceList are registered as reference targets before reading, so reference
        /// attributes can resolve to them.
        /// </summary>
        public IPart ReadPart(IPart APart, IPartDefineQuery APartDefineQuery, IPartCreator APartCreator, List<IPartPersistent> AReferenceList)
        {
            if (Data == string.Empty)
            {
                return APart;
            }
            m_Stream.PartDefineQuery = APartDefineQuery;
            m_Stream.PartCreator = APartCreator;
            m_Stream.OpenStream(SteamOpenMode.Read, Data);
            if (APart != null || m_Stream.CheckAndCreatePart(m_Stream.ReadRootClassName(), out APart))
            {
                for (int i = 0; i < APart.ElementCount; i++)
                {
                    m_Stream.AddReferenceObject(APart.Elements(i));
                }
                if (AReferenceList != null)
                {
                    foreach (IPartPersistent persist in AReferenceList)
                    {
                        m_Stream.AddReferenceObject(persist);
                    }
                }
                m_Stream.ReadRootObject(APart);
            }
            return APart;
        }

        /// <summary>
        /// The mode is set after OpenStream and before writing, so WriteStream implementations can
        /// read it from the stream.
        /// </summary>
        public void WritePart(IPart APart, PartPersistentMode AMode)
        {
            m_Stream.OpenStream(SteamOpenMode.Write, "");
            m_Stream.PersistentMode = AMode;
            m_Stream.WriteObject<IPart>(APart);
            m_strData = m_Stream.Stream;
        }

        public void SaveToFile(string AFileName)
        {
            m_Stream.SaveToFile(AFileName);
        }

        public void LoadFromFile(string AFileName)
        {
            m_Stream.LoadFromFile(AFileName);
            m_strData = m_Stream.Stream;
        }


    }
}
