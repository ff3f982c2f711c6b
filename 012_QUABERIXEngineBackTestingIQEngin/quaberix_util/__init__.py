# Python helpers of the QUABERIX client for the engines it drives.
from . import MessageService
