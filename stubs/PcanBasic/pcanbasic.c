/*
 * Stand-in for PEAK's native PCANBasic library (stubs/PcanBasic) - NOT the vendor's driver.
 *
 * MelriNo PeakCanPortClass calls PCANBasic.dll; there is no CAN adapter here. This library offers one
 * adapter, "PCAN-USB" with device number 255 on channel PCAN_USBBUS1 (0x51), and carries its CAN
 * frames over a pseudo-terminal to the stand-in HSI sensor (stubs/HsiSensor, HcsiPSensorClass.cs).
 * On the line every frame is the 14 bytes of TPCANMsg as PeakCanPortClass lays it out
 * (Pack = 1): id (4, little endian, 29 bits), message type (1), length (1), data (8).
 * Only the calls PeakCanPortClass makes are here: CAN_Initialize, CAN_Uninitialize, CAN_Read,
 * CAN_Write, CAN_GetValue, CAN_SetValue, CAN_Reset, CAN_FilterMessages (the filter lets all pass).
 *
 * The stand-in sensor builds it at start, with the path of its pseudo-terminal:
 *   gcc -shared -fPIC -DPCAN_PORT='"/tmp/hsisensor-can"' -o libPCANBasic.so pcanbasic.c
 * and prints the LD_LIBRARY_PATH to start the program with (Mono loads PCANBasic.dll from it as
 * libPCANBasic.so). PCAN_STANDIN_PORT in the environment overrides the path.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#ifndef PCAN_PORT
#define PCAN_PORT "/tmp/hsisensor-can"
#endif

#define PCAN_USBBUS1 0x51
#define PCAN_ERROR_OK 0x00000
#define PCAN_ERROR_QRCVEMPTY 0x00020
#define PCAN_ERROR_ILLHW 0x01400
#define PCAN_ERROR_ILLPARAMTYPE 0x04000
#define PCAN_ERROR_INITIALIZE 0x40000

#define PCAN_DEVICE_NUMBER 0x01
#define PCAN_MESSAGE_FILTER 0x04
#define PCAN_CHANNEL_CONDITION 0x0D
#define PCAN_HARDWARE_NAME 0x0E
#define PCAN_CONTROLLER_NUMBER 0x10

#pragma pack(push, 1)
typedef struct
{
    uint32_t id;
    uint8_t type;
    uint8_t len;
    uint8_t data[8];
} TPCANMsg;
#pragma pack(pop)

static int fd = -1;
static unsigned char pending[sizeof(TPCANMsg)];
static size_t pendingCount;

static const char *PortPath(void)
{
    const char *path = getenv("PCAN_STANDIN_PORT");
    return path != NULL ? path : PCAN_PORT;
}

/* Reads what the line holds into the pending frame; 1 when a whole frame is there. */
static int ReadPending(void)
{
    while (pendingCount < sizeof(TPCANMsg))
    {
        ssize_t n = read(fd, pending + pendingCount, sizeof(TPCANMsg) - pendingCount);
        if (n <= 0)
        {
            return 0;
        }
        pendingCount += (size_t)n;
    }
    return 1;
}

uint32_t CAN_Initialize(uint8_t channel, uint16_t btr0btr1, uint8_t hwType, uint32_t ioPort, uint16_t interrupt)
{
    if (channel != PCAN_USBBUS1)
    {
        return PCAN_ERROR_ILLHW;
    }
    if (fd >= 0)
    {
        return PCAN_ERROR_INITIALIZE;
    }
    fd = open(PortPath(), O_RDWR | O_NOCTTY | O_NONBLOCK);
    pendingCount = 0;
    return fd >= 0 ? PCAN_ERROR_OK : PCAN_ERROR_INITIALIZE;
}

uint32_t CAN_Uninitialize(uint8_t channel)
{
    if (channel != PCAN_USBBUS1 || fd < 0)
    {
        return PCAN_ERROR_INITIALIZE;
    }
    close(fd);
    fd = -1;
    return PCAN_ERROR_OK;
}

uint32_t CAN_Read(uint8_t channel, TPCANMsg *message, void *timestamp)
{
    memset(message, 0, sizeof(TPCANMsg));
    if (channel != PCAN_USBBUS1 || fd < 0)
    {
        return PCAN_ERROR_INITIALIZE;
    }
    if (!ReadPending())
    {
        return PCAN_ERROR_QRCVEMPTY;
    }
    memcpy(message, pending, sizeof(TPCANMsg));
    pendingCount = 0;
    return PCAN_ERROR_OK;
}

uint32_t CAN_Write(uint8_t channel, TPCANMsg *message)
{
    const unsigned char *bytes = (const unsigned char *)message;
    size_t written = 0;
    if (channel != PCAN_USBBUS1 || fd < 0)
    {
        return PCAN_ERROR_INITIALIZE;
    }
    while (written < sizeof(TPCANMsg))
    {
        ssize_t n = write(fd, bytes + written, sizeof(TPCANMsg) - written);
        if (n < 0 && errno != EAGAIN && errno != EINTR)
        {
            return PCAN_ERROR_INITIALIZE;
        }
        if (n > 0)
        {
            written += (size_t)n;
        }
    }
    return PCAN_ERROR_OK;
}

/* Drops the frames received so far (the receive queue); a frame still arriving is kept whole. */
uint32_t CAN_Reset(uint8_t channel)
{
    if (channel != PCAN_USBBUS1 || fd < 0)
    {
        return PCAN_ERROR_INITIALIZE;
    }
    while (ReadPending())
    {
        pendingCount = 0;
    }
    return PCAN_ERROR_OK;
}

uint32_t CAN_FilterMessages(uint8_t channel, uint32_t fromId, uint32_t toId, uint8_t mode)
{
    return channel == PCAN_USBBUS1 ? PCAN_ERROR_OK : PCAN_ERROR_ILLHW;
}

uint32_t CAN_SetValue(uint8_t channel, uint8_t parameter, void *buffer, uint32_t length)
{
    return channel == PCAN_USBBUS1 ? PCAN_ERROR_OK : PCAN_ERROR_ILLHW;
}

uint32_t CAN_GetValue(uint8_t channel, uint8_t parameter, void *buffer, uint32_t length)
{
    uint32_t value;
    if (channel != PCAN_USBBUS1)
    {
        return PCAN_ERROR_ILLHW;
    }
    switch (parameter)
    {
        case PCAN_CHANNEL_CONDITION:
            value = access(PortPath(), R_OK | W_OK) == 0 ? 1 : 0;   /* available while the sensor runs */
            break;
        case PCAN_DEVICE_NUMBER:
            value = 255;
            break;
        case PCAN_CONTROLLER_NUMBER:
            value = 0;
            break;
        case PCAN_MESSAGE_FILTER:
            value = 1;   /* open */
            break;
        case PCAN_HARDWARE_NAME:
            strncpy((char *)buffer, "PCAN-USB", length);
            return PCAN_ERROR_OK;
        default:
            return PCAN_ERROR_ILLPARAMTYPE;
    }
    if (length >= sizeof(value))
    {
        memcpy(buffer, &value, sizeof(value));
    }
    return PCAN_ERROR_OK;
}
