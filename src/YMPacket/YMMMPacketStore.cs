/*
 * Defines purchase-related messages derived from YMPacketBase: a developer payload request and
 * acknowledgement, then finished-purchase request and acknowledgement pairs for OneStore, Apple
 * and Google. Requests send strings through WriteStringArray, each with a fixed size argument.
 * Each finished-purchase acknowledgement sends only a byte result code and an int m_Cash. Every
 * result enum is nested in its acknowledgement and numbered from NONE as 0.
 */
namespace YMPacket
{
    public class YMMMPacketDeveloperPayloadReq : YMPacketBase
    {
        public YMMMPacketDeveloperPayloadReq() : base(4155) { }

        public int  m_ItemID;



public override void Serialize()
        {
            WriteInt(ref m_ItemID);
        }                  
}

    public class YMMMPacketDeveloperPayloadAck : YMPacketBase
    {
        /// <summary>
        /// NONE 0, SUCCESS 1, ERROR_ITEM_ID 2, ERROR_DEVELOPER_PAYLOAD 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_ITEM_ID , 
            ERROR_DEVELOPER_PAYLOAD,

}

        public YMMMPacketDeveloperPayloadAck() : base(4156) { }

        public YMMMPacketResultType  m_Result;
        public int     m_ItemID;
        public string  m_DeveloperPayload;                 



public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_ItemID);
            // The size argument 128 is the same one the OneStore request passes for its own
            // m_DeveloperPayload, so the two stay consistent.
            WriteStringArray(ref m_DeveloperPayload, 128);    
        }  
}

    public class YMMMPacketOneStoreFurchaseFinishedReq : YMPacketBase
    {
        public YMMMPacketOneStoreFurchaseFinishedReq() : base(4157) { }

        public string  m_Date;
        public string  m_AppID;
        public string  m_DeveloperPayload;



public override void Serialize()
        {
            // Size arguments are 9, 35 and 128, in that order; the write order and these sizes
            // together fix the layout.
            WriteStringArray(ref m_Date, 9);
            WriteStringArray(ref m_AppID, 35);
            WriteStringArray(ref m_DeveloperPayload, 128);    
        }                  
}

    public class YMMMPacketOneStoreFurchaseFinishedAck : YMPacketBase
    {
        /// <summary>
        /// Same members and values as the Apple acknowledgement's enum:
        /// ERROR_INVALID_DEVELOPER_PAYLOAD 2, ERROR_INVALID_PURCHASE 3, ERROR_DB 4.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_INVALID_DEVELOPER_PAYLOAD , 
            ERROR_INVALID_PURCHASE, 
            ERROR_DB, 
     }

        public YMMMPacketOneStoreFurchaseFinishedAck() : base(4158) { }

        public YMMMPacketResultType  m_Result;
        public int  m_Cash;                 



/// <summary>
/// Only the result and the resulting cash balance are sent; no item or purchase identifier is
/// echoed.
/// </summary>
public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_Cash);
        }  
 }

    public class YMMMPacketAppleStoreFurchaseFinishedReq : YMPacketBase
    {
        public YMMMPacketAppleStoreFurchaseFinishedReq() : base(4160) { }

        public string  m_Receipt;
        public string  m_TransactionID;



public override void Serialize()
        {
            // The receipt uses a size argument of 10000, as the Google request does, and the
            // transaction id uses 256.
            WriteStringArray(ref m_Receipt, 10000);
            WriteStringArray(ref m_TransactionID, 256);
        }                  
}

    public class YMMMPacketAppleStoreFurchaseFinishedAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_INVALID_DEVELOPER_PAYLOAD , 
            ERROR_INVALID_PURCHASE, 
            ERROR_DB, 
     }

        public YMMMPacketAppleStoreFurchaseFinishedAck() : base(4161) { }

        public YMMMPacketResultType  m_Result;
        public int  m_Cash;                 



public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_Cash);
        }  
 }

    public class YMMMPacketNewGoogleFurchaseFinishedReq : YMPacketBase
    {
        public YMMMPacketNewGoogleFurchaseFinishedReq() : base(4162) { }

        public string  m_Receipt;



public override void Serialize()
        {
            // A single receipt string; unlike the Apple request, no separate transaction id is
            // sent.
            WriteStringArray(ref m_Receipt, 10000);    
        }                  
}

    public class YMMMPacketNewGoogleFurchaseFinishedAck : YMPacketBase
    {
        /// <summary>
        /// ERROR_INVALID_SIGNATURE takes value 4, which moves ERROR_DB to 5, whereas the OneStore
        /// and Apple enums have ERROR_DB at 4.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_INVALID_DEVELOPER_PAYLOAD , 
            ERROR_INVALID_PURCHASE, 
            ERROR_INVALID_SIGNATURE, 
            ERROR_DB, 
     }

        public YMMMPacketNewGoogleFurchaseFinishedAck() : base(4163) { }

        public YMMMPacketResultType  m_Result;
        public int  m_Cash;                 

public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_Cash);
        }  
}
}
