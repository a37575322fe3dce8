/*
 * Turns an exception or a plain message into one text and queues it on EventProcessor.instance as
 * an APIOperationData for APIOperations.InvokeOperation. The isReport flag picks the operation:
 * OP_SERVER_ERROR for a popup, or OP_REPORT_SERVER for a report. Neither path shows or sends
 * anything directly; it only queues the operation.
 */
using UnityEngine;
using System;

namespace Game.SlotGame.Server.Exceptions
{
	public class SlotExceptionHandler
	{
		public SlotExceptionHandler ()
		{
		}
		
		/// <summary>
		/// The text is route, then type, then the message and stack trace, joined with star
		/// separators. When ex is null, only route and type are kept.
		/// </summary>
		public static void Handle( Exception ex, string type, string route, bool isReport = false ) 
		{			
			string complete = string.Empty;
			
			if (ex != null)
			{
				complete = route+" ************ " + type + " ********* "+ex.Message+" ******** "+ ex.StackTrace;
			}
			else
			{
				complete = route+" ************ " + type;
			}
			
			if(!isReport)
			{
				ShowServerErrorPopUp(complete);
			}
			else
			{
				ReportServer(complete);
			}
			
		}
		
		/// <summary>
		/// Passes msg through unchanged, with no route or type added.
		/// </summary>
		public static void Handle( string msg, bool isReport = false )
		{
			if(!isReport)
			{
				ShowServerErrorPopUp(msg);
			}
			else
			{
				ReportServer(msg);
			}
		}
		
		private static void ReportServer (string msg)
		{
			APIOperationData op = new APIOperationData("dummy", msg, Operations.OP_REPORT_SERVER);
			
			EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation,op);
		}
		
		private static void ShowServerErrorPopUp (string msg)
		{
			Logger.UnityLog("ShowSERVERPopUps");
			
			
			APIOperationData op = new APIOperationData("dummy", msg, Operations.OP_SERVER_ERROR);
			
			EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation,op);
		}
	}
}
