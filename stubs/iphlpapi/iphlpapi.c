/*
 * Stand-in for Windows' iphlpapi.dll, which does not exist on Linux: a libiphlpapi.so
 * that Mono loads for DllImport("iphlpapi.dll"). It holds only GetTcpTable, reading this
 * machine's IPv4 TCP table from /proc/net/tcp and answering with the Win32 layout:
 * a DWORD row count followed by 20-byte MIB_TCPROWs (state, local address, local port,
 * remote address, remote port), addresses and ports in network byte order.
 *
 * Build: gcc -shared -fPIC -o libiphlpapi.so iphlpapi.c
 */
#include <arpa/inet.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

typedef struct {
    uint32_t state;
    uint32_t local_addr;
    uint32_t local_port;
    uint32_t remote_addr;
    uint32_t remote_port;
} mib_tcprow;

/* MIB_TCP_STATE_* for the kernel's TCP_* states 1 (ESTABLISHED) to 11 (CLOSING). */
static const uint32_t mib_state[] = { 0, 5, 3, 4, 6, 7, 11, 1, 8, 10, 2, 9 };

static int compare_rows(const void *a, const void *b)
{
    const mib_tcprow *x = a, *y = b;
    uint32_t kx[4] = { ntohl(x->local_addr), ntohs(x->local_port), ntohl(x->remote_addr), ntohs(x->remote_port) };
    uint32_t ky[4] = { ntohl(y->local_addr), ntohs(y->local_port), ntohl(y->remote_addr), ntohs(y->remote_port) };
    for (int i = 0; i < 4; i++) {
        if (kx[i] != ky[i]) {
            return kx[i] < ky[i] ? -1 : 1;
        }
    }
    return 0;
}

/* Reads every row of /proc/net/tcp; the caller frees *rows. Returns the count, or -1. */
static int read_rows(mib_tcprow **rows)
{
    FILE *f = fopen("/proc/net/tcp", "r");
    char line[512];
    int count = 0, capacity = 64;
    if (f == NULL) {
        return -1;
    }
    *rows = malloc(capacity * sizeof(mib_tcprow));
    fgets(line, sizeof line, f); /* header */
    while (fgets(line, sizeof line, f) != NULL) {
        unsigned int laddr, lport, raddr, rport, state;
        if (sscanf(line, " %*d: %8X:%4X %8X:%4X %2X", &laddr, &lport, &raddr, &rport, &state) != 5) {
            continue;
        }
        if (count == capacity) {
            capacity *= 2;
            *rows = realloc(*rows, capacity * sizeof(mib_tcprow));
        }
        /* The kernel prints addresses as the stored network-order word, ports in host order. */
        (*rows)[count].state = state < sizeof mib_state / sizeof mib_state[0] ? mib_state[state] : 0;
        (*rows)[count].local_addr = laddr;
        (*rows)[count].local_port = htons((uint16_t)lport);
        (*rows)[count].remote_addr = raddr;
        (*rows)[count].remote_port = htons((uint16_t)rport);
        count++;
    }
    fclose(f);
    return count;
}

int GetTcpTable(void *table, int *size, int order)
{
    mib_tcprow *rows;
    int count, needed;
    if (size == NULL) {
        return ERROR_INVALID_PARAMETER;
    }
    count = read_rows(&rows);
    if (count < 0) {
        return ERROR_NOT_SUPPORTED;
    }
    needed = (int)(sizeof(uint32_t) + count * sizeof(mib_tcprow));
    if (table == NULL || *size < needed) {
        *size = needed;
        free(rows);
        return ERROR_INSUFFICIENT_BUFFER;
    }
    if (order) {
        qsort(rows, count, sizeof(mib_tcprow), compare_rows);
    }
    *(uint32_t *)table = (uint32_t)count;
    memcpy((char *)table + sizeof(uint32_t), rows, count * sizeof(mib_tcprow));
    free(rows);
    return NO_ERROR;
}
