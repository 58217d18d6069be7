// Stand-in for the vendor's analytics SDK (its native DLL is not named in the source): the
// program reports its actions here, and nothing is recorded or sent.
namespace ValvaTo
{
    public class LudpService
    {
        public static LudpService Instance { get; } = new LudpService();

        public void ActionA1000(string value1, string value2)
        {
        }

        public void ActionA1002()
        {
        }

        public void ActionA1003()
        {
        }

        public void ActionAD1003()
        {
        }

        public void ActionAD1009()
        {
        }

        public void ActionC1000(string value1, string value2)
        {
        }

        public void ActionHY1000()
        {
        }

        public void ActionHY1001(string value1, string value2)
        {
        }

        public void ActionHY1002(string value)
        {
        }

        public void ActionHY1003(string value)
        {
        }

        public void ActionHY1004(string value)
        {
        }

        public void ActionHY1005(string value)
        {
        }

        public void ActionHY1006(string value)
        {
        }

        public void ActionHY1007(string value)
        {
        }

        public void ActionHY1008(string value)
        {
        }

        public void ActionHY1009(string value)
        {
        }

        public void ActionHY1010(string value)
        {
        }

        public void ActionHY1011(string value)
        {
        }

        public void ActionHY1012(string value)
        {
        }

        public void ActionHY1013(string value)
        {
        }

        public void ActionHY1014(string value)
        {
        }

        public void ActionHY1015(string value)
        {
        }

        public void ActionL1000(string value)
        {
        }

        public void ActionM1001()
        {
        }

        public void ActionS1001()
        {
        }

        public void ActionS1002()
        {
        }

        public void ActionS1003()
        {
        }

        public void ActionS1004(string value)
        {
        }

        public void ActionS1005()
        {
        }

        public void ActionS1006()
        {
        }

        public void ActionS1008()
        {
        }

        public void ActionT1006(string value1, string value2)
        {
        }

        public void ActionTP1000()
        {
        }

        public void ActionTP1001()
        {
        }

        public void ActionTP1002()
        {
        }

        public void ActionTP1003()
        {
        }

        public void ActionUP1000()
        {
        }

        public void ActionUP1001(string value)
        {
        }

        public void ActionUP1002()
        {
        }

        public void ActionUP1003()
        {
        }

        public void ActionUP1004()
        {
        }

        public void ActionUP1005()
        {
        }

        public void ActionUP1006()
        {
        }
    }
}
