/*
 * Asks the server for pending replies and delivery reports, then parses the reply lines into
 * SMSReply and DeliveryReport objects on a RepliesReturn. Building the request and parsing the
 * response share the base action's objLock. Only a return value of 150 counts as success and has
 * its data lines parsed. In test mode an empty successful result comes back without the response
 * being read.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using LorleDor.Messaging;
using LorleDor.Common;
using LorleDor.Gateway;
using LorleDor.Gateway.xml;
using LorleDor.SMS;

namespace LorleDor.Gateway.v2 {
    internal class CheckRepliesAction : Action {
        #region Constructors

        public CheckRepliesAction()
            : this(false) {

        }

        public CheckRepliesAction(bool testMode)
            : base(testMode) {
        }

        #endregion

        #region Overridden Properties

        public override ActionTypes ActionType {
            get { return ActionTypes.CheckReplies; }
        }
        #endregion

        #region Private/Internal Methods

        internal override string GetPost(Account account) {
            // Credentials are checked before anything is built; an empty user or password throws.
            if (String.IsNullOrEmpty(account.User) || String.IsNullOrEmpty(account.Password))
                throw new LorleDor.Exceptions.InvalidUserPassException();

            string sRtn;
            lock (objLock) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("m4u\n");
                sb.AppendFormat("USER={0}\n", account.User);
                sb.AppendFormat("PASSWORD={0}\n", account.Password);
                sb.AppendFormat("VER={0}\n", MessageController.VersionInformation);
                // Same layout as the credit check body, with CHECKREPLY2.0 in place of the
                // MESSAGES line.
                sb.Append("CHECKREPLY2.0\n");
                sb.Append(".\n");
                sRtn = sb.ToString();
            }
            return sRtn;
        }

        internal override Return ProcessResponse(string Response) 
        { 
            lock (objLock) {
                if (TestMode) {
                    RepliesReturn retTest = new RepliesReturn();
                    retTest.Success = true;
                    return retTest;
                }
                else {
                    RepliesReturn ret = ProcessResponse<RepliesReturn>(Response);
                    // Any other return value leaves ReturnData unread and marks the result as
                    // failed.
                    if (ret.ReturnValue == 150) {
                        foreach (string sLine in ret.ReturnData) {
                            string sTemp = sLine.TrimEnd('\r');
                            // The added space makes every field, the last one included, end in a
                            // space, so each IndexOf(' ') finds that field's end.
                            sTemp += " ";
                            int iValue=0;
                            // Each line must hold at least three fields separated by single
                            // spaces. The first three are cut out in order, with iNext moved past
                            // each field and its space.
                            string [] sData = new string [4] {sTemp.Substring(0, sTemp.IndexOf(' ')), "", "", ""};
                            int iNext = sData[0].Length + 1;
                            sData [1]= sTemp.Substring(iNext, sTemp.IndexOf(' ', iNext) - iNext).Trim();
                            iNext += sData[1].Length + 1;
                            sData [2]= sTemp.Substring(iNext, sTemp.IndexOf(' ', iNext) - iNext).Trim();
                            iNext += sData[2].Length + 1;
                            // Exactly three fields means a delivery report. For example, "12 D 5"
                            // becomes "12 D 5 ", and after three fields iNext is 7, which equals
                            // the length.
                            if (iNext == sTemp.Length) {
                                // Delivery Report
                                DeliveryReport oDR = new DeliveryReport();
                                // A failed TryParse sets iValue to 0, so an unreadable age or ID
                                // is stored as 0.
                                Int32.TryParse(sData[2], out iValue);
                                oDR.Age = iValue; 
                                Int32.TryParse(sData[0], out iValue);
                                oDR.MessageID = iValue;
                                Int32.TryParse(sData[1], out iValue);
                                // P, D and F map directly. Anything else is treated as a number
                                // and cast to the status enum, and a non-numeric code becomes 0.
                                switch (sData[1]) {
                                    case "P": oDR.Status = LorleDor.Common.MessageDeliveryStatus.Pending; break;
                                    case "D": oDR.Status = LorleDor.Common.MessageDeliveryStatus.Delivered; break;
                                    case "F": oDR.Status = LorleDor.Common.MessageDeliveryStatus.Failed; break;
                                    default: oDR.Status = (LorleDor.Common.MessageDeliveryStatus)iValue; break;
                                }
                                ret.DeliveryReports.Add(oDR);
                            }
                            else {
                                // A fourth field means a reply, with the second field as the phone
                                // number. For example, "12 555 5 hi there" leaves iNext at 9, and
                                // the rest, "hi there", becomes the message text.
                                sData[3] = sTemp.Substring(iNext).Trim();
                                SMSReply oR = new SMSReply();
                                Int32.TryParse(sData[2], out iValue);
                                oR.Age = iValue; 
                                Int32.TryParse(sData[0], out iValue);
                                oR.MessageID = iValue;
                                oR.PhoneNumber = sData[1];
                                oR.MessageText = sData[3];
                                ret.Replies.Add (oR);
                            }
                        }
                        ret.Success = true;
                    }
                    else {
                        ret.Success = false;
                    }
                    return ret;            
                }
            }
        }

        internal override Return ReturnException(LorleDor.Exceptions.MessagingException ex) {
            // Hands back a failure as a RepliesReturn carrying the error and its message.
            return new RepliesReturn() { Exception = ex, ReturnText = ex.Message };
        }
        #endregion
    }
}
