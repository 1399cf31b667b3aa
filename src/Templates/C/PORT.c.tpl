/*
 * PORT.c: the port initialization and the direction-switching routines
 */
#pragma sfr
#include "PORT.h"
@if PORT_Init

/* Sets the output levels, pull-ups and modes of the port pins */
void $(PORT_Init)( void )
{$(port:P_SETTING)$(port:PU_SETTING)$(port:PM_SETTING)
}
@endif
$(port:changeIO)
