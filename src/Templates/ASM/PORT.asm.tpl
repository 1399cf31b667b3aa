; PORT.asm: the port initialization and the direction-switching routines
$SET (PORT_ASM)
$INCLUDE (PORT.inc)
@if PORT_Init
PUBLIC $(PORT_Init)
@endif
$(port:changeIOPublicDefine)
PORT_CODE	CSEG
@if PORT_Init

; Sets the output levels, pull-ups and modes of the port pins
$(PORT_Init):$(port:P_SETTING)$(port:PU_SETTING)$(port:PM_SETTING)
	RET
@endif
$(port:changeIO)
	END
