// Stand-in for Ektos' X14RtuResponseMessage: the sub-responses of a 0x14 request, in request order.
using System.Collections.Generic;

namespace Ektos.Communication.Modbus.Messages
{
    public class X14RtuResponseMessage
    {
        private readonly X14RtuSubResponse[] subResponses;

        public X14RtuResponseMessage(X14RtuSubResponse[] subResponses)
        {
            this.subResponses = subResponses;
        }

        public IEnumerable<X14RtuSubResponse> SubResponses
        {
            get { return subResponses; }
        }
    }
}
