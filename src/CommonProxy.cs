/*
 * Requests the server's static definitions through one shared BaseProxy, stores the parsed
 * CommonVO in SVO.common_defines on success, and sets the proxy's finish flag whether the call
 * succeeds or fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonProxy
{
    public static BaseProxy m_GetStaticData				= new BaseProxy();
    //プロキシコールすると考えたらこっち
    public static void GetStaticData()
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		
		m_GetStaticData.Call( "GetStaticData", arg,
			( response ) =>
			{
                SVO.common_defines = new CommonVO(response);
				m_GetStaticData.m_callback_task_finish = true;
			},
			( response ) =>
			{
				m_GetStaticData.m_callback_task_finish = true;
			}
		);
	}
}
