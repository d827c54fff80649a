/*
 * Lists the variable flags a user may give, each with the same bit as the member of the same name
 * in FLAG. REQUIRED combines all six print-trigger bits, 7 through 12. C# lets it refer to members
 * that are declared after it.
 */
using System;

namespace Solralix
{
    [Flags]
    public enum USERFLAG : uint
    {
       NULL=0x00,
       DIVISIBLE=0x01, INDIVISIBLE=0x02,                    // divisible
       TARGETED=0x04,  SET=0x08,                            // targeted
       INTEGRATED=0x1<<4,                                   // integrated flag
       VOLATILE=0x1<<5,                                     // expression
       CONDITIONED=0x1<<6,                                  // conditional expression
       REQUIRED=((((PRINT_INITIAL_STAGE | PRINT_FINAL_STAGE) | PRINT_PRINT_TIME) | PRINT_EVERY_TIME) | PRINT_COMPUTED) | PRINT_NOT_OUTPUT,
       PRINT_NOT_OUTPUT=0x01<<12,                           // print triggers
       PRINT_INITIAL_STAGE=0x01<<7,PRINT_FINAL_STAGE=0x01<<8,PRINT_PRINT_TIME=0x01<<9,PRINT_EVERY_TIME=0x01<<10,PRINT_COMPUTED=0x01<<11
    }
}
