/*
 * Carries a native ad error code and message as event arguments.
 */
using System;
namespace DraraVo.Common
{
    public class ErrorResult : System.EventArgs
    {
        public ErrorResult()
        {
        }
        public string errorMessage { get; set; }
        public int errorCode { get; set; }
    }
}
