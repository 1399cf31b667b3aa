@ifnot NO_INPUT

; Makes P$(m)$(n) an input; with pull-up, A = 1 turns it on and A = 0 off
$(PORT_ChangePmnInput):
@if PULLUP
	CMP	A, #0
	BZ	$PORT_PUOFF_P$(m)$(n)
	SET1	PU$(m).$(n)
	BR	$PORT_PUEND_P$(m)$(n)
PORT_PUOFF_P$(m)$(n):
	CLR1	PU$(m).$(n)
PORT_PUEND_P$(m)$(n):
@endif
	SET1	PM$(m).$(n)
	RET
@endif

; Makes P$(m)$(n) an output of A (0 or 1)
$(PORT_ChangePmnOutput):
	CMP	A, #0
	BZ	$PORT_OUT0_P$(m)$(n)
	SET1	P$(m).$(n)
	BR	$PORT_OUTEND_P$(m)$(n)
PORT_OUT0_P$(m)$(n):
	CLR1	P$(m).$(n)
PORT_OUTEND_P$(m)$(n):
@ifnot NO_INPUT
	CLR1	PM$(m).$(n)
@endif
	RET
