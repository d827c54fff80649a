using System;
using System.Windows.Forms;
using SolralixSerializer;

namespace Solralix {
    /// <summary>
    /// EXECUTION_STATUS - 
    /// flag indicating :
    ///    does graph processing
    ///    is inside executing cycle
    ///   
    /// </summary>
    [Flags]
    public enum EXECUTION_STATUS
    {
        /// <summary>
        /// Bits combine, so GRAPH_PROCESSING and RUNNING can be set together.
        /// </summary>
        INACTIVE=0x00,GRAPH_PROCESSING=0x01,RUNNING=0x02
    }

    [Flags]
    public enum RESULT
    {
        /// <summary>
        /// Values are not contiguous; 2 to 4 are unassigned.
        /// </summary>
        OK=0,
        /// <summary>
        /// Each value is shown through Processor.ResultString as the title of the error box.
        /// </summary>
        ERROR_LIC_VIOLATION=1,			
        ERROR_FLAG=5,
        ERROR_NO_REQUIRED=6,            
        ERROR_FT_NUMBER=7,               
        ERROR_FT_ROUTE=8,                
        ERROR_ABNORMAL=9,
        ERROR_SINGULAR_JACOBIAN=10,   
        ERROR_NO_CONVERGENCE=11,     
        ERROR_UNABLE_TO_COMPUTE=12, 
        TERMINATED_BY_USER=13,     
        ERROR_ILLEGAL_SAVE=14,       
        ERROR_ILLEGAL_RESTORE=15,   
        ERROR_ILLEGAL_OBJECT=16,
        ERROR_VARIABLE_REGISTRATION=17,
        ERROR_EOF=18,
        ERROR_UNDEFINED=19
    }
}
