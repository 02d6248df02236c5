using System.Collections;
using System.Net.NetworkInformation;

namespace US_PULSAR_CLIENTE_1_0.utilidadess
{
    class Utilidades
    {
        /// <summary>
        /// The MAC addresses of the network interfaces that have one.
        /// </summary>
        public ArrayList leerMACaddress()
        {
            ArrayList macs = new ArrayList();
            foreach (NetworkInterface adaptador in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = adaptador.GetPhysicalAddress().ToString();
                if (mac != "")
                    macs.Add(mac);
            }
            return macs;
        }
    }
}
