/*
 * PORT.h: the port register values and routines
 */
#ifndef PORT_H
#define PORT_H
$(port:ADPC_Define)

typedef unsigned char BOOL;

/* PMm: pin k as input, as output or not used; Pm: output level; PUm: pull-up */
#define PMn0_MODE_INPUT		0x01
#define PMn0_MODE_OUTPUT	0x00
#define PMn0_NOT_USE		0x01
#define PMn1_MODE_INPUT		0x02
#define PMn1_MODE_OUTPUT	0x00
#define PMn1_NOT_USE		0x02
#define PMn2_MODE_INPUT		0x04
#define PMn2_MODE_OUTPUT	0x00
#define PMn2_NOT_USE		0x04
#define PMn3_MODE_INPUT		0x08
#define PMn3_MODE_OUTPUT	0x00
#define PMn3_NOT_USE		0x08
#define PMn4_MODE_INPUT		0x10
#define PMn4_MODE_OUTPUT	0x00
#define PMn4_NOT_USE		0x10
#define PMn5_MODE_INPUT		0x20
#define PMn5_MODE_OUTPUT	0x00
#define PMn5_NOT_USE		0x20
#define PMn6_MODE_INPUT		0x40
#define PMn6_MODE_OUTPUT	0x00
#define PMn6_NOT_USE		0x40
#define PMn7_MODE_INPUT		0x80
#define PMn7_MODE_OUTPUT	0x00
#define PMn7_NOT_USE		0x80
#define Pn0_OUTPUT_0		0x00
#define Pn0_OUTPUT_1		0x01
#define Pn1_OUTPUT_0		0x00
#define Pn1_OUTPUT_1		0x02
#define Pn2_OUTPUT_0		0x00
#define Pn2_OUTPUT_1		0x04
#define Pn3_OUTPUT_0		0x00
#define Pn3_OUTPUT_1		0x08
#define Pn4_OUTPUT_0		0x00
#define Pn4_OUTPUT_1		0x10
#define Pn5_OUTPUT_0		0x00
#define Pn5_OUTPUT_1		0x20
#define Pn6_OUTPUT_0		0x00
#define Pn6_OUTPUT_1		0x40
#define Pn7_OUTPUT_0		0x00
#define Pn7_OUTPUT_1		0x80
#define PUn0_PULLUP_OFF		0x00
#define PUn0_PULLUP_ON		0x01
#define PUn1_PULLUP_OFF		0x00
#define PUn1_PULLUP_ON		0x02
#define PUn2_PULLUP_OFF		0x00
#define PUn2_PULLUP_ON		0x04
#define PUn3_PULLUP_OFF		0x00
#define PUn3_PULLUP_ON		0x08
#define PUn4_PULLUP_OFF		0x00
#define PUn4_PULLUP_ON		0x10
#define PUn5_PULLUP_OFF		0x00
#define PUn5_PULLUP_ON		0x20
#define PUn6_PULLUP_OFF		0x00
#define PUn6_PULLUP_ON		0x40
#define PUn7_PULLUP_OFF		0x00
#define PUn7_PULLUP_ON		0x80

@if PORT_Init
void $(PORT_Init)( void );
@endif
$(port:changeIODefine)
#endif
