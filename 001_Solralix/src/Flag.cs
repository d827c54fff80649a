using System;

namespace Solralix {
    [Flags]
    public enum FLAG : uint
    {   
        NULL=0x00,
        DIVISIBLE=0x01,INDIVISIBLE=0x02,          // divisible
        TARGETED=0x04,SET=0x08,                   // targeted
        INTEGRATED=0x1<<4,                        // integrated flag
        VOLATILE=0x1<<5,                          // expression
        CONDITIONED=0x1<<6,                       // conditional expression
        PRINT_INITIAL_STAGE=0x01<<7,              // print triggers
        PRINT_FINAL_STAGE=0x01<<8,
        PRINT_PRINT_TIME=0x01<<9,
        PRINT_EVERY_TIME=0x01<<10,
        PRINT_COMPUTED=0x01<<11,
        PRINT_NOT_OUTPUT=0x01<<12,
        /// <summary>
        /// Union of all six print triggers; a variable with any of them counts as required.
        /// </summary>
        REQUIRED=((((PRINT_INITIAL_STAGE|PRINT_FINAL_STAGE)|PRINT_PRINT_TIME)|PRINT_EVERY_TIME)|PRINT_COMPUTED)|PRINT_NOT_OUTPUT,
        /// <summary>
        /// Mask of every bit from 0 to 12 that the user may set; bits 13 and above are internal.
        /// </summary>
        FLAGS_FOR_USER=(((((((((((((NULL|DIVISIBLE)|INDIVISIBLE)|TARGETED)|SET)|INTEGRATED)|VOLATILE)|CONDITIONED)|PRINT_INITIAL_STAGE)|PRINT_FINAL_STAGE)|PRINT_PRINT_TIME)|PRINT_EVERY_TIME)|PRINT_COMPUTED)|PRINT_NOT_OUTPUT),
        ST=0x01<<13,

        FREE=0x01<<14,                            // Free or DIVIDED variable
        DIVIDED=0x01<<15,                         // division for Newton's method
        /// <summary>
        /// Combined value sets both DIVIDED and FREE, meaning a divided variable on the free side.
        /// </summary>
        DIVIDED_F=(1<<15)+(1<<14),
        /// <summary>
        /// DIVIDED plus TARGETED, the divided variable on the target side.
        /// </summary>
        DIVIDED_T=(1<<15)+(1<<2),
        DERIVATIVE=1<<16,                         // time derivative
        CONSTANT=1<<17,                           // constant 
        FIXED=1<<18,                              // given as a constant => f(x::any,c::1);
        INTEGRATED_F=1<<19,                       // "free & integrated"
        DERIVATIVE_T=(1<<20),
        /// <summary>
        /// Each COMPUTED_ stage bit pairs with one PRINT_ stage trigger.
        /// </summary>
        COMPUTED_INITIAL_STAGE=1<<21,             // these flags are cleared at the beginning of
        COMPUTED_PRINT_TIME=1<<22,                // the evaluation cycle
        COMPUTED_EVERY_TIME=1<<23,
        COMPUTED_FINAL_STAGE=1<<24,
        COMPUTED_SOMETIME=((COMPUTED_INITIAL_STAGE|COMPUTED_PRINT_TIME)|COMPUTED_EVERY_TIME)|COMPUTED_FINAL_STAGE,
        ALIVE=1<<25,                              // v is 'set' & 'targeted'

        /// <summary>
        /// Maintained by GStack, which sets and clears it on push and pop.
        /// </summary>
        STACKED=(1<<26),
        /// <summary>
        /// Bit 27 is left unused.
        /// </summary>
        CHECKED=1<<28,
        SELECTED=1<<29,
        DONE=1<<30
    }
}
