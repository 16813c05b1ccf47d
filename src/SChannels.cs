/*
 * Groups five integer identifiers and a serial number string into one value type, set together
 * through the constructor.
 */
namespace ceConfigurationWizard.Model
{
    public struct SChannels
    {
        public int Dcid;
        public int Objid;
        public int Devid;
        public int Joinid;
        public int Chanid;
        public string SerialNumber;

        /// <summary>
        /// Arguments fill the fields in declaration order; a default instance instead leaves every
        /// integer at zero and SerialNumber null.
        /// </summary>
        public SChannels(int dcid, int objid,int devid, int joinid,int chanid, string serialNumber)
        {
            Dcid = dcid;
            Objid = objid;
            Devid = devid;
            Joinid = joinid;
            Chanid = chanid;
            SerialNumber = serialNumber;
        }
    }
}
