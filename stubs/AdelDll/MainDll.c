/* Stand-in for the Adel lock system's MainDll.dll: there is no card encoder, so NewKey prints what it would write. */
#include <stdio.h>
#include <stdint.h>

static int64_t lastCardNo = 0;

int Init(int software, char *server, char *username, int port, int encoders, int tmencoder)
{
    return (software >= 1 && software <= 10) ? 0 : 21;
}

int endsession(void)
{
    return 0;
}

int NewKey(char *room, char *gate, char *stime, char *guestname, char *guestid, int overflag, int64_t *cardno, char *track1, char *track2, int breakfast)
{
    printf("Adel encoder: room %s, gate %s, time %s, guest %s, id %s\n", room, gate, stime, guestname, guestid);
    fflush(stdout);
    *cardno = ++lastCardNo;
    return 0;
}
