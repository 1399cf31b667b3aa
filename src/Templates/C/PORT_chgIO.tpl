@ifnot NO_INPUT

/* Makes P$(m)$(n) an input */
@if PULLUP
void $(PORT_ChangePmnInput)( BOOL enablePU )
@endif
@ifnot PULLUP
void $(PORT_ChangePmnInput)( void )
@endif
{
@if PULLUP
	if( enablePU ) {
		PU$(m) |= PUn$(n)_PULLUP_ON;
	}
	else {
		PU$(m) &= (unsigned char)~PUn$(n)_PULLUP_ON;
	}
@endif
	PM$(m) |= PMn$(n)_MODE_INPUT;
}
@endif

/* Makes P$(m)$(n) an output of initialValue */
void $(PORT_ChangePmnOutput)( BOOL initialValue )
{
	if( initialValue ) {
		P$(m) |= Pn$(n)_OUTPUT_1;
	}
	else {
		P$(m) &= (unsigned char)~Pn$(n)_OUTPUT_1;
	}
@ifnot NO_INPUT
	PM$(m) &= (unsigned char)~PMn$(n)_MODE_INPUT;
@endif
}
