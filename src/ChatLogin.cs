/// <summary>
/// Describes the login packet as four field definitions registered in structDefine: uid, username,
/// nickname and pkey, in that order. Each field is exposed only through a setter that writes by key
/// via SET, so values cannot be read back through this class.
/// </summary>
public class ChatLogin : NDataObject
{
	//登陆数据包定义模式,和proto文件中的协议包定义相同

	public ChatLogin( object objectSrc = null ) :base (null)
	{
		structDefine.Add( new DataTypeDefine( DataTypeDefine.INT , @"uid" , 0 , null,null));//玩家id (若为0则为游客)
		structDefine.Add( new DataTypeDefine( DataTypeDefine.STRING , @"username" , 0 , null,null));//玩家姓名
		structDefine.Add( new DataTypeDefine( DataTypeDefine.STRING , @"nickname" , 0 , null,null));//玩家昵称
		structDefine.Add( new DataTypeDefine( DataTypeDefine.STRING , @"pkey" , 0 , null,null));//玩家登陆验证key (若为游客则留空)
    }
	
	//属性	
	public string pkey	{
		set
		{
			SET ("pkey",value);	
		}
	}
	public int uid	{
		set
		{
			SET ("uid",value);	
		}
	}
	public string username	{
		set
		{
			SET ("username",value);	
		}
	}
	public string nickname	{
		set
		{
			SET ("nickname",value);	
		}
	}
}
